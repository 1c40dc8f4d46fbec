/*
 * One pooled drop icon. After Init it scatters from the spawn point, waits a random delay, then
 * flies to its UI counter and credits its value when it lands. Both movements are per-frame
 * callbacks registered with KMTime.AddTimeCount, while the delayed start uses Unity's Invoke by
 * method name. Finished hands the item back to DropCtrl's pool.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class DropItem : MonoBehaviour
{

    [SerializeField]
    private Image img;
    [SerializeField]
    [DisableEdit]
    private DropType dropType;
    /// <summary>
    /// Value credited on arrival; Reborn can zero it for gold.
    /// </summary>
    BasicValue bValue;

    //位置表现
    Vector3 toAreaSpeed;
    Vector3 basePos;
    float boomArea;
    Transform m_Transform;
    /// <summary>
    /// Flight target in the parent's local space, set in BeginMoveToUI.
    /// </summary>
    Vector3 toUILocalPos;


    /// <summary>
    /// Both movement callbacks do nothing until Start has cached this.
    /// </summary>
    void Start()
    {
        m_Transform = transform;
    }

    private void Update()
    {

    }
    /// <summary>
    /// 地面生成默认的爆炸
    /// </summary>
    /// <param name="tp"> 类型</param>
    /// <param name="v">摆到UI上之后应该加多少</param>
    public void Init(DropType tp, BasicValue v, Vector3 pos, float area)
    {
        Init(tp, v);
        // A zero share is raised to 1 so every piece is worth something. This check runs only
        // here, so a later Reborn zeroing still credits nothing.
        if (bValue.largeValue == 0)
        {
            bValue = new BasicValue(1);
        }

        basePos = pos;
        boomArea = area;

        // A spread of 0 skips the scatter, and the item only waits and then flies.
        if (boomArea != 0)
        {
            BeginMoveByAreaPos(boomArea);
        }
        InvokeBeginMoveToUI();
    }
    void Init(DropType tp, BasicValue v)
    {
        dropType = tp;
        bValue = v;
        // With the cash skill active, gold uses the double-gold icon.
        if (tp == DropType.Gold && AngelSkillManager.HasCashSkill())
        {
            SetSprite(DropCtrl.instance.GetGoldDouble());
        }
        else
        {
            SetSprite(DropCtrl.instance.GetSprite(tp));
        }
    }
    public void SetSprite(Sprite spr)
    {
        img.sprite = spr;
        img.enabled = true;
    }
    private void MoveByAreaPos(float cur, float max)
    {
        if (m_Transform != null)
        {
            // Moves by the fixed random velocity each frame; the time arguments are not used.
            m_Transform.localPosition += toAreaSpeed * Time.deltaTime * 10f;
        }
    }
    private void InvokeBeginMoveToUI()
    {
        float delay = Random.Range(GlobalParms.GetFloat("d_moveUiDelayMin"), GlobalParms.GetFloat("d_moveUiDelayMax"));
        // BeginMoveToUI is called by its name as a string, so renaming that method stops the
        // flight from starting.
        Invoke("BeginMoveToUI", delay);
    }
    private void BeginMoveByAreaPos(float area)
    {

        // Starts at the world spawn point with local z flattened to 0. Horizontal velocity is
        // random within plus or minus area and vertical between -area/2 and 0, so pieces spread
        // sideways and downward.
        transform.position = basePos;
        Vector3 v = transform.localPosition;
        v.z = 0;
        transform.localPosition = v;
        toAreaSpeed = new Vector3(Random.Range(-area, area), Random.Range(-area / 2, 0), 0);

        KMTime.AddTimeCount(GlobalParms.GetFloat("d_moveAreaTime"), MoveByAreaPos);
    }
    private void BeginMoveToUI()
    {
        //目标处于世界坐标系，toUIPos要转换到Transform_move的下级坐标；
        float doorLower = GlobalParms.GetFloat("toui_time_gold_lower");
        float doorUpper = GlobalParms.GetFloat("toui_time_gold_upper");

        float sumTime = Random.Range(doorLower, doorUpper);
        KMTime.AddTimeCount(sumTime, MoveToUI);
        //把目前位置存储为起始变量；
        Vector3 bp = transform.position;
        //在UI显示的坐标位置世界坐标
        transform.position = DropCtrl.instance.GetUIPos(dropType);
        toUILocalPos = this.transform.localPosition;
        //恢复位置
        transform.position = bp;
    }
    private void MoveToUI(float cur, float sum)
    {
        if (m_Transform == null)
            return;

        // Arrival is the frame where both arguments are equal; that frame only calls Finished.
        if (cur == sum)
        {
            Finished();
        }
        else
        {
            // Covers the remaining distance evenly over the remaining time: 100 units left with
            // 0.5 remaining and a 0.02 frame moves 4 units.
            Vector3 speed = this.transform.localPosition + (toUILocalPos - this.transform.localPosition) / (sum - cur) * Time.deltaTime;
            // Overshoot guard: reborn pieces travel down and stop at or below the target's y,
            // while all others travel up and stop at or above it.
            if (dropType == DropType.Reborn)
            {
                if (speed.y <= toUILocalPos.y)
                {
                    speed = toUILocalPos;
                }
            }
            else
            {
                if (speed.y >= toUILocalPos.y)
                {
                    speed = toUILocalPos;
                }
            }

            this.transform.localPosition = speed;
        }
    }
    void Finished()
    {
        // Credits the value, hides the icon and returns the item to the pool; the GameObject
        // itself stays active.
        this.gameObject.name = "gc_drop";
        GetAward();
        img.enabled = false;
        DropCtrl.instance.AddToGc(this);
    }
    private void GetAward()
    {
        DropCtrl.GetAward(bValue, dropType);
        switch (dropType)
        {
            case DropType.Gem:
                UIMoneyAnim.Play("Gem");
                break;
            case DropType.Gold:
                UIMoneyAnim.Play("Gold");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 重生时候把没有掉到UI上的得移除，只保留重生币
    /// </summary>
    public void Reborn()
    {
        // Only gold is cleared; other types keep their value and still pay out on arrival.
        if (dropType == DropType.Gold)
        {
            bValue = new BasicValue(0);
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
