/*
 * Turns press-and-hold input into tap attacks and tracks touch state in static properties.
 * OnPressDownCam attacks once and arms repeating attacks. Update then calls OnPress at a fixed
 * rate, after an initial hold delay, until OnPressUpCam, and sets isLongTap on each repeat. Update
 * also records the world position of each mouse press and, outside the editor on devices with
 * pressure support, the first touch's pressure.
 */
using UnityEngine;
using ZenveRix;

/// <summary>
/// 输入接收
/// </summary>
public class InputListener : MonoBehaviour {
    public delegate void DelOnLongTap(bool isLong);

    public static DelOnLongTap eventOnLongTap = null;

    public static Vector3 LastPos { get; private set; }
    public static float FingerForce { get; private set; }
    public static bool IsTriggerForceTouch
    {
        get { return FingerForce > 6.6f; }
    }

    public static InputListener instance;

    static bool mLongTap;
    public static bool isLongTap
    {
        get { return mLongTap; }
        set
        {
            // The event fires only when the value changes, but the tap effect is shown or hidden
            // on every assignment, including each repeat attack.
            if (mLongTap != value && eventOnLongTap != null) { eventOnLongTap(value); }
            mLongTap = value;
            if (value)
            { FX_TapEffectCtrl.instance.ShowLongTap(); }
            else
            { FX_TapEffectCtrl.instance.HideLogTap(); }
        }
    }
    public static bool support3DTouch
    {
        get
        {
            // In the editor this reports true, yet Update skips pressure reading there, so
            // FingerForce keeps its current value.
            if (Application.isEditor)
            { return true; }

            return UnityEngine.Input.touchPressureSupported;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public float max = 30;
    [DisableEdit] public float time_dis = 0.1f;
    [DisableEdit] public float time_pam = 0.1f;

    void Start()
    {
        time_dis = GlobalParms.GetFloat("swipe_atk_count");
        // With atkCountBySecond at 6, a hold attacks every 1/6 s.
        atkTime = 1f / atkCountBySecond;
    }

    private bool isPressedToAtk = false;
    private float atkTime;
    private float atkTimeParam;
    private int atkCountBySecond = 6;
    public int testCount = 1;
    void Update()
    {
        // 共用计时
        if (time_pam > 0f) {
            time_pam -= Time.deltaTime;
        }

        // 获取最后点击的点
        if (Input.GetMouseButtonDown(0))
        {
            LastPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        // 长按
        if (isPressedToAtk)
        {
            atkTimeParam += Time.deltaTime;
            if (atkTimeParam > atkTime)
            {
                // Subtracting rather than zeroing carries leftover time into the next interval.
                atkTimeParam -= atkTime;
                OnPress();
                isLongTap = true;
            }
        }

        // 3dTouch  area
        if (!Application.isEditor && support3DTouch)
        {
            if (Input.touchCount > 0)
            {    
                // 点击区域
                FingerForce = Input.GetTouch(0).pressure;
            }
            else
            {
                FingerForce = 0f;
            }
        }        
    }

    public void OnPress()
    {
        // During a dancer flow a repeat press deals no tap attack.
        if(BattleFlow.IsDancerFlow())
        {
        }
        else
        {
            BattleManager.instance.TapAttack();
        }
    }

    public void OnPressDownCam()
    {
        BattleManager.instance.TapAttack();
        isPressedToAtk = true;
        // Starting the counter at atkTime minus longTapAtkTime makes the first repeat wait
        // longTapAtkTime. E.g. 0.5 gives a repeat after 0.5 s, then one every 1/6 s.
        atkTimeParam = atkTime - GlobalParms.GetFloat("longTapAtkTime");
    }

    public void OnPressUpCam()
    {
        isPressedToAtk = false;
        isLongTap = false;
    }

    //=================================================================================================
    // 测试用
    //=================================================================================================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
