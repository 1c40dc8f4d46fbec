/*
 * Animates the PVP experience panel around a match result. SetStart must run before the reward is
 * applied: it shows the current level and experience and stores them, with the current cap, as the
 * baseline. SetEnd shows the gained amount. EffExpSlider plays the bar and number effects,
 * comparing the stored level with the current one to pick a single fill or a level-up sequence. A
 * NextExp of 0 marks the top level throughout.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家经验效果面板
/// 经验部分 区分 达到最高级 时的特殊处理
/// </summary>

public class UIPvpEfPlayerExp : MonoBehaviour
{
    [SerializeField]
    private Text txtExpAdd;
    [SerializeField]
    private Text txtExp;
    [SerializeField]
    private UIEf_Slider efSldExp;
    [SerializeField]
    private Text txtPlayerLevel;//引起注意

    //间隔经验值
    private int preExp;//开始游戏后 未打开箱子前
    private int preMaxExp;
    private bool isPvpMaxLevel;

    //变化值
    private int prePvpLevel;

    /// <summary>
    /// Assigned in Start; Unity's null check turns false once the object is destroyed, so the timed
    /// text callbacks write nothing before Start or after destruction.
    /// </summary>
    Transform m_trans;

    //经验滑动条 值
    float CurExpSldValue
    {
        // This is experience over the next requirement, e.g. 30 of 120 gives 0.25. At the top
        // level NextExp is 0, so it returns 0.99 instead of dividing.
        get
        {
            int nextExp = Singleton<PVPPlayerManager>.instance.NextExp;
            int playerExp = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Exp);
            float valueExp = 0;
            if (nextExp != 0)
            {
                valueExp = playerExp * 1.0f / nextExp;
            }
            else
            {
                valueExp = 0.99f;
            }
            return valueExp;
        }
    }
    //玩家经验 根据当前状态 设置两个
    void SetPvpLevelAndExpToCur()
    {
        //等级
        this.txtPlayerLevel.text = "Lv" + ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPLevel);
        //经验
        int nextExp = Singleton<PVPPlayerManager>.instance.NextExp;
        int playerExp = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Exp);
        if (nextExp != 0)
        {
            KMUITools.SetText(this.txtExp, playerExp + "/" + nextExp);
        }
        else
        {
            KMUITools.SetText(this.txtExp, "Max");
        }
        //滑动条
        if (efSldExp)
        {
            efSldExp.SetValue(CurExpSldValue);
        }


        if (Application.isEditor)
        {
            Debug.Log("设置为开始 " + playerExp + " max" + nextExp);
        }

    }
    /// <summary>
    /// 设置3个特殊值  保存当前状态
    /// </summary>
    public void SetStart()
    {
        SetPvpLevelAndExpToCur();

        int nextExp = Singleton<PVPPlayerManager>.instance.NextExp;

        //默认是不升级的状态

        this.preExp = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Exp);
        this.preMaxExp = nextExp;
        // The level is captured before the reward, so EffExpSlider can detect a level-up against
        // it.
        prePvpLevel = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.PVPLevel);
        //最高级
        if (nextExp != 0)
        {
            isPvpMaxLevel = false;
        }
        else
        {
            isPvpMaxLevel = true;
        }
    }
    //结算部分设置
    public void SetEnd()
    {
        int winExp = Singleton<PVPFinishManager>.instance.Exp;
        txtExpAdd.text = "+" + winExp;
    }
    //经验效果
    public void EffExpSlider()
    {
        int winExp = Singleton<PVPFinishManager>.instance.Exp;
        if (winExp > 0)
        {
            // Nothing plays when no experience was won, when the player was at the top level at
            // SetStart, or when there is no slider.
            if (!isPvpMaxLevel && efSldExp)
            {
                int playerLv = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.PVPLevel);
                float efTime = efSldExp.GetEfTime();
                // On a level-up, the bar fills to 1 while the number runs from the stored
                // experience to the stored cap. ResetExpAndNextEf then starts the new level 0.1 s
                // after the effect time.
                if (playerLv > prePvpLevel)
                {//多级升级效果   >1
                 //上一级进度条 显示效果
                    efSldExp.EffValue(1);
                    //升级效果
                    KMTime.AddTimeCount(efTime, EfExpTextToPreMax);
                    this.Invoke("ResetExpAndNextEf", efTime + 0.1f);
                }
                else
                {//普通升级  增加一些经验
                    efSldExp.EffValue(CurExpSldValue);
                    KMTime.AddTimeCount(efTime, EfExpTextPreToCur);
                }
            }
        }
    }
    //升级效果  数字：预备经验 ~ 最高经验  自定义时间
    void EfExpTextToPreMax(float curT, float maxT)
    {
        if (m_trans && txtExp)
        {
            // Mathf.Lerp clamps its factor to 0..1, so with preExp 80 and preMaxExp 100 the text
            // reads 90/100 halfway and stays 100/100 at the end.
            int curExp = (int)(Mathf.Lerp(preExp, preMaxExp, curT / maxT));
            txtExp.text = curExp + "/" + preMaxExp;
        }
    }
    //升级效果  数字：预备经验 ~ 当前经验
    void EfExpTextPreToCur(float curT, float maxT)
    {
        if (m_trans && txtExp)
        {
            int curExp = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Exp);
            // The count runs from the stored experience up to the current one, over the current
            // requirement.
            int changeExp = (int)(Mathf.Lerp(preExp, curExp, curT / maxT));
            txtExp.text = changeExp + "/" + Singleton<PVPPlayerManager>.instance.NextExp;
        }
    }
    //升级效果  数字：0经验 ~ 最后经验
    void EfExpTextToCur(float curT, float maxT)
    {
        if (m_trans && txtExp)
        {
            // nextExp is read from the Exp entry, so the count runs from 0 up to the current
            // experience.
            int nextExp = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.Exp);
            int curExp = (int)(Mathf.Lerp(0, nextExp, curT / maxT));
            txtExp.text = curExp + "/" + Singleton<PVPPlayerManager>.instance.NextExp;
        }
    }

    //效果结束
    void ResetExpAndNextEf()
    {
        //等级
        this.txtPlayerLevel.text = "Lv" + ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPLevel);
        //进度条 慢慢增加
        if (efSldExp)
        {
            // For the new level, the bar empties at once before it animates up to the current
            // fraction.
            efSldExp.SetValue(0);
        }
        //最小单位
        int nextExp = Singleton<PVPPlayerManager>.instance.NextExp;
        if (nextExp != 0)
        {
            KMUITools.SetText(this.txtExp, 0 + "/" + nextExp);
            if (efSldExp)
            {
                efSldExp.EffValue(CurExpSldValue);
            }
            //进度条 播放完成时间之后改变 数字
            KMTime.AddTimeCount(efSldExp.GetEfTime(), EfExpTextToCur);
        }
        else
        {
            if (efSldExp)
            {
                efSldExp.SetValue(0.99f);//不可以直接设置为1  建议数值0.95  否则动画失败了
            }
            KMUITools.SetText(this.txtExp, "Max");
        }
    }

    // Use this for initialization
    void Start()
    {
        m_trans = transform;
    }

    // Update is called once per frame
    void Update()
    {
    }
    #region 常用函数
    /// <summary>
    /// 调试 
    /// </summary>
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    /// <summary>
    /// 编译器测试工具
    /// </summary>
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
