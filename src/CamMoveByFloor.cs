/*
 * Keeps the camera on one floor at a time, sliding it sideways between floor centres and letting
 * it scroll up and down within the current floor's height range. Start fits the camera, lifts it
 * so the screen's bottom edge meets trsButtom, and caches one centre X per floor. Every floor
 * change goes through the curFloorNo setter, which rejects out-of-range indices, stores a clamped
 * target height and starts a 0.3 s horizontal move; when that move ends, a 0.1 s vertical move to
 * the stored height follows. Drag input arrives through MoveDelayY and MoveDelayX, and the static
 * instance, CurFloorNum and the events are shared with other scripts.
 */
using UnityEngine;
using ZenveRix;

public class CamMoveByFloor : MonoBehaviour
{

    /// <summary>
    /// Static copy of the last accepted floor index, set in the curFloorNo setter and reset to 0 in
    /// OnDestroy.
    /// </summary>
    public static int CurFloorNum
    {
        get; private set;
    }
    /// <summary>
    /// Upper camera height for the current floor, asked of FloorViewCtrl on every read.
    /// </summary>
    public float maxY
    {
        get
        {
            return FloorViewCtrl.instance.GetMaxYForCam(curFloorNo);
        }
    }
    /// <summary>
    /// Lowest camera height, which is the lifted start position computed in Start.
    /// </summary>
    public float minY
    {
        get
        {
            return startPos.y;
        }
    }

    public delegate void DelOnFloorNo(int index);
    /// <summary>
    /// Raised with the new index after each accepted floor change, before the camera has arrived.
    /// </summary>
    public static DelOnFloorNo eventFloorNo;

    public delegate void DelOnMove();
    /// <summary>
    /// When a handler is attached, a horizontal swipe calls it instead of changing floor.
    /// </summary>
    public static DelOnMove eventMoveLeft, eventMoveRight;

    /// <summary>
    /// When true and no swipe handler is attached, a swipe is still consumed but the floor stays
    /// the same.
    /// </summary>
    public bool isMoveXByEvent;

    private Vector3 startPos;

    [SerializeField]
    private Transform trsButtom;
    [SerializeField]
    UIDraggableCamera drapCam;
    /// <summary>
    /// One centre X per floor creator; its length is the floor count used by floorNumberMax.
    /// </summary>
    float[] floorsPosX;
    public float factorY = 0.4f;
    public float parmsX = 100;
    public static CamMoveByFloor instance;

    Transform m_trans;

    void Awake()
    {
        m_trans = transform;
        instance = this;
    }
    void Start()
    {
        GetComponent<CameraFit>().Init();
        // needSetY is how far the camera must rise so the screen's bottom edge meets trsButtom.
        // Example: bottom edge at y = -5 and trsButtom at y = -3 give needSetY = 2.
        Vector3 buttomBounds = Camera.main.ScreenToWorldPoint(Vector3.zero);
        float needSetY = trsButtom.position.y - buttomBounds.y;

        // This lifted position becomes minY and the reset target for OnReborn.
        startPos = transform.position;
        startPos.y += needSetY;
        transform.position = startPos;

        // Floor centres are only cached when FloorViewCtrl exists.
        if (FloorViewCtrl.instance)
        {
            FloorViewCreater[] cs = FloorViewCtrl.instance.floorCreaters;
            floorsPosX = new float[cs.Length];
            for (int i = 0; i < cs.Length; i++)
            {
                floorsPosX[i] = cs[i].centerX;
            }
        }

        RebornManager.eventOnReborn += OnReborn;
    }
    void OnDestroy()
    {
        CurFloorNum = 0;
        RebornManager.eventOnReborn -= OnReborn;
    }
    public void MoveDelayY(Vector3 pos)
    {
        if (BattleFlow.IsDancerFlow())
        {
            return;
        }

        if (isMoving)
        {
            return;
        }
        if (isUnlockByCurBuild == false)
        {
            return;
        }
        Vector3 trans = transform.position;
        // A drag delta of +10 with factorY 0.4 moves the camera down by 4.
        trans.y -= factorY * pos.y;

        // If the floor's maximum is below minY, the range collapses to minY so Clamp still gets a
        // valid range.
        float maxcm = maxY;
        if (maxcm < minY)
        {
            maxcm = minY;
        }
        trans.y = Mathf.Clamp(trans.y, minY, maxcm);
        transform.position = trans;
    }
    public bool MoveDelayX(Vector2 pos)
    {
        if (BattleFlow.IsDancerFlow())
        {
            return false;
        }
        if (drapCam && drapCam.isMoving)
        {
            return false;
        }
        // A delta x above parmsX (default 100) goes to the previous floor, and one below -parmsX
        // goes to the next. Returning true tells the listener the swipe was used.
        if (pos.x > parmsX)
        {
            if (eventMoveLeft != null)
            {
                eventMoveLeft();
            }
            else if (!isMoveXByEvent)
            {
                curFloorNo--;
            }
            return true;
        }
        else if (pos.x < -parmsX)
        {
            if (eventMoveRight != null)
            {
                eventMoveRight();
            }
            else if (!isMoveXByEvent)
            {
                curFloorNo++;
            }
            return true;
        }
        return false;
    }
    private int mFloorNumber;
    public int curFloorNo
    {
        get
        {
            return mFloorNumber;
        }
        set
        {
            // Out-of-range values are dropped silently, so pressing left on floor 0 neither moves
            // the camera nor raises eventFloorNo.
            if (value < 0)
            {
                return;
            }
            if (value >= floorNumberMax)
            {
                return;
            }

            mFloorNumber = value;

            Vector3 localPos = transform.position;
            localPos.x = floorsPosX[value];

            // The target height keeps the current y, clamped to minY and then to the new floor's
            // maximum. Example: y 12 with a maximum of 8 gives toY 8. It is applied only after the
            // horizontal move ends.
            toY = localPos.y;
            if (toY < minY)
            {
                toY = minY;
            }
            float max = FloorViewCtrl.instance.GetMaxYForCam(value);
            if (toY > max)
            {
                toY = max;
            }
            BeginMoveX(localPos.x, 0.3f);
            CurFloorNum = value;
            if (eventFloorNo != null)
            {
                eventFloorNo(value);
            }
        }
    }
    int floorNumberMax
    {
        get
        {
            return floorsPosX.Length;
        }
    }

    public void BtnToBuild(int index)
    {
        curFloorNo = index;
    }
    public void BtnLeft()
    {
        if (drapCam && drapCam.isMoving)
        {
            return;
        }
        curFloorNo--;
    }
    public void BtnRight()
    {
        if (drapCam && drapCam.isMoving)
        {
            return;
        }
        curFloorNo++;
    }
    void OnReborn()
    {
        transform.position = startPos;
        // Setting floor 0 after the reset also starts the sideways move to floor 0's centre and
        // raises eventFloorNo.
        curFloorNo = 0;
    }

    #region 移动算法
    /// <summary>
    /// True during a timed move; while it is set, MoveDelayY ignores input.
    /// </summary>
    public bool isMoving
    {
        get; private set;
    }
    float toY = 0;
    public void BeginMoveToY(float y, float time = 0.3f)
    {
        toY = y;

        // Moves shorter than 0.2 are skipped without touching isMoving.
        if (Mathf.Abs(toY - transform.position.y) < 0.2)
        {
            return;
        }
        KMTime.AddTimeCount(time, MoveToYWithTime);
        if (toY < minY)
        {
            toY = minY;
        }
        isMoving = true;
    }
    private void MoveToYWithTime(float curtime, float sumTime)
    {
        if (m_trans == null)
        {
            return;
        }
        // Lerps from the current position, not the start, by curtime/sumTime, so each step covers
        // that fraction of the remaining distance. When curtime equals sumTime the fraction is 1
        // and the camera lands exactly on toY.
        float toy = Mathf.Lerp(transform.position.y, toY, curtime / sumTime);
        MoveToY(toy);

        if (curtime == sumTime)
        {
            isMoving = false;
        }
    }
    void MoveToY(float y)
    {
        Vector3 trans = transform.position;
        trans.y = y;
        transform.position = trans;
    }
    float toX = 0;
    void BeginMoveX(float x, float time = 0.3f)
    {
        toX = x;
        KMTime.AddTimeCount(time, MoveToXWithTime);
        isMoving = true;
    }
    private void MoveToXWithTime(float curtime, float sumtime)
    {
        if (m_trans == null)
        {
            return;
        }
        float tox = Mathf.Lerp(transform.position.x, toX, curtime / sumtime);
        MoveToX(tox);

        // When the horizontal move ends, the short vertical move to the height chosen by the
        // curFloorNo setter starts.
        if (curtime == sumtime)
        {
            isMoving = false;

            BeginMoveToY(toY, 0.1f);
        }
    }

    void MoveToX(float x)
    {
        Vector3 trans = transform.position;
        trans.x = x;
        transform.position = trans;
    }
    #endregion

    public bool IsMoving()
    {
        // Covers both the draggable camera's own motion and this script's timed moves.
        return (drapCam && drapCam.isMoving) || isMoving;
    }

    bool isUnlockByCurBuild
    {
        get
        {
            // Vertical dragging is allowed only once the build for the current floor is unlocked.
            return LocalString<FloorData, E_Floor>.instance.IsUnlockBuild(curFloorNo);
        }
    }
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
