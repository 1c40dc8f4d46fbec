/*
 * Drives the hero's timed automatic attack and computes its attack values from per-level table
 * data and buff multipliers. The level is read from the HeroData singleton, and ModelActor turns
 * it into base attack, crit and attack interval. FinalAtk scales the base attack by the three
 * factors from GetFactor, GetFactorR and GetFactorS. Each frame while WheelSkillManager reports
 * IsUse, Update accumulates time and, once it reaches the interval cached in calcedSpeed, sends
 * FinalAtk to BattleManager.AutoAttack and raises eventOnAutoAttack. Tap attacks go through
 * GetTapAtk, which rolls for a crit and records each crit in statistics. Start also counts a new
 * login day once online time is available.
 */
using UnityEngine;

public class Hero : Singleton<Hero>
{
    public delegate void DelOnAutoAttack(BasicValue bv);
    /// <summary>
    /// Raised after each automatic attack, carrying the same value that was passed to
    /// BattleManager.AutoAttack.
    /// </summary>
    public static DelOnAutoAttack eventOnAutoAttack;
    public delegate void DelOnAtkTime(float curTime, float sumTime);
    /// <summary>
    /// Raised every frame while the wheel skill is in use, with the seconds accumulated since the
    /// last attack and the current interval from Speed.
    /// </summary>
    public static DelOnAtkTime eventOnAtkTime = null;

    public enum PropType
    {
        TapEPS,
        AutoEPS,
        SumEPS
    }
    public delegate void DelOnState();
    /// <summary>
    /// Raised from GetTapAtk only when a tap rolls a crit, just before the crit value is returned.
    /// </summary>
    public static DelOnState eventOnCrit = null;

    //各参数
    public static bool isCrit = false;
    /// <summary>
    /// 默认无BUFF情况下碰撞攻击力
    /// </summary>
    public BasicValue DefaultAtk
    {
        get
        {
            // A new BasicValue is built on every read from ModelActor.GetAtk at the stored level;
            // no buffs are applied here.
            return new BasicValue(ModelActor.GetAtk(Level));
        }
    }

    /// <summary>
    /// 最终动态碰撞攻击力
    /// </summary>
    public BasicValue FinalAtk
    {
        get
        {
            // Without a FloorManager instance the buff factors are skipped and the unbuffed
            // DefaultAtk is returned.
            if (Singleton<FloorManager>.instance)
            {

                float factor = GetFactor();
                float factorR = GetFactorR();
                float factorS = GetFactorS();
                // The factors multiply. For example, 主动产能 at 0.5, a GetFactorR of 1.2 and 总产能 at
                // 0.1 give 1.5 × 1.2 × 1.1 = 1.98 times DefaultAtk.
                BasicValue value = DefaultAtk * factor * factorR * factorS;
                return value;
            }
            return DefaultAtk;
        }
    }

    /// <summary>
    /// Uses only the 主动产能, 主动产能初始值 and 总产能 buffs, so it leaves out the boss-flow and 在线时总产能初始值
    /// terms that GetFactor and GetFactorR add, and it has no FloorManager check.
    /// </summary>
    public BasicValue ShowAtk
    {
        get
        {
            float parmGT = 1 + BuffModelManager.GetValue(BuffType.主动产能);
            float parmRT = 1 + BuffModelManager.GetValue(BuffType.主动产能初始值);
            float parmST = 1 + BuffModelManager.GetValue(BuffType.总产能);
            return DefaultAtk * parmGT * parmRT * parmST;
        }
    }

    /// <summary>
    /// 主角当前暴击率
    /// </summary>
	public float Crit
    {
        get
        {
            // ModelActor clamps the level to MaxLevel, so this value stops changing above that
            // level.
            return ModelActor.GetCrit(Level);
        }
    }

    /// <summary>
    /// 主角当前暴击倍数
    /// </summary>
	public float CritDamage
    {
        get
        {
            return ModelActor.GetCritPower(Level);
        }
    }

    public float ComboPower //主角当前连击倍数
    {
        get
        {
            return ModelActor.GetComboPower(Level);
        }
    }

    public int Level
    {
        get
        {
            // The level is owned and persisted by HeroData; this class only reads it.
            return ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Level;
        }
    }

    /// <summary>
    /// 主角当前自动攻击间隔(已包含攻击速度BUFF)
    /// </summary>
    public float Speed
    {
        get
        {
            // Recomputed on every read, and already divided by the 主角攻击速度 buff inside
            // ModelActor.GetAutoSpeed.
            return ModelActor.GetAutoSpeed(Level);
        }
    }

    /// <summary>
    /// 用来计算包含buff加成后的攻击速度
    /// </summary>
    private float calcedSpeed = 0;
    /// <summary>
    /// Seconds accumulated toward the next automatic attack. The overshoot is kept after each
    /// attack.
    /// </summary>
    private float timeParm = 0;
    void Start()
    {
        // Keeps calcedSpeed in step with attack-speed buff changes; OnDestroy removes this
        // handler.
        BuffModelManager.eventOnValue += RefreshSpeed;
        calcedSpeed = Speed;
        // If online time is already available, the login check runs now. Otherwise it waits for
        // eventOnline, whose handler runs the check once and then unsubscribes itself.
        if (AV_Manager.IsOnlineTime)
        {
            CheckLoginTime();
        }
        else
        {
            AV_Manager.eventOnline += OnLine;
        }
    }

    void OnDestroy()
    {
        BuffModelManager.eventOnValue -= RefreshSpeed;
        if (!AV_Manager.IsOnlineTime)
        {
            AV_Manager.eventOnline -= OnLine;
        }
    }
    private void OnLine()
    {
        CheckLoginTime();
        AV_Manager.eventOnline -= OnLine;
    }
    private void CheckLoginTime()
    {
        // Only calendar dates are compared, so a second start on the same day goes to the else
        // branch and changes nothing.
        if (ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.LastLoginTime.Date != TimeManager.nowTime.Date)
        {
            // Stores the ticks of today's midnight, and LastLoginTime parses this value back.
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.LastLoginTime, TimeManager.nowTime.Date.Ticks.ToString());

            if (Application.isEditor)
            {
                Debug.Log("新的一天");
            }
            // 只记录新手教程完成后该记录才有效
            if (ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow(ED_Guide.NewName))
            {
                ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.LoginDayCount, 1);
                ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SaveData();
            }
        }
        else
        {
            if (Application.isEditor)
            {
                Debug.Log("2次登录");
            }
        }
    }
    private void RefreshSpeed(BuffType tp, float value, BasicValue bv)
    {
        // Other buff types are ignored; calcedSpeed is refreshed only when the attack-speed buff
        // changes.
        if (tp == BuffType.主角攻击速度)
        {
            calcedSpeed = Speed;
        }
    }

    void Update()
    {
        //此处更新攻击时间
        //DeltaTime 类似每帧差时间
        if (Singleton<WheelSkillManager>.instance.IsUse())
        {

            timeParm += Time.deltaTime;
            if (eventOnAtkTime != null)
            {
                eventOnAtkTime(timeParm, Speed);
            }


            if (timeParm >= calcedSpeed)
            {
                // Subtracting keeps the remainder, so an interval of 1.0 with timeParm at 1.3
                // leaves 0.3 toward the next attack. At most one attack fires per frame.
                timeParm -= calcedSpeed;
                //此处写主角碰撞攻击
                BasicValue av = FinalAtk;
                Singleton<BattleManager>.instance.AutoAttack(av);
                if (eventOnAutoAttack != null)
                {
                    eventOnAutoAttack(av);
                }
            }
        }
    }


    public float GetCritRare()
    {
        //计算暴击几率
        float critValue = Crit + BuffModelManager.GetValue(BuffType.主动产能的双倍产出几率) * 100;
        return critValue;
    }

    //判断是否暴击，如果是暴击需要额外调用计算的值
    public BasicValue GetTapAtk()
    {
        float critValue = GetCritRare();
        isCrit = false;
        // Crit bookkeeping happens before the value is computed: isCrit is set, CritEatCount is
        // incremented and saved immediately, and then eventOnCrit is raised.
        if (KMTools.OddsByFloat(critValue))
        {
            isCrit = true;
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.CritEatCount, 1);
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SaveData();
            if (eventOnCrit != null)
            {
                eventOnCrit();
            }
            return GetCritAtk();
        }
        else
        {
            return FinalAtk;
        }
    }


    /// <summary>
    /// 主动模式  暴击状态下的产能
    /// </summary>
    public BasicValue GetCritAtk()
    {
        // CritDamage is divided by 100 and the buff is added to it. For example, CritDamage 200
        // with a buff of 0.5 yields FinalAtk × 2.5.
        return FinalAtk * (CritDamage / 100.0f + BuffModelManager.GetValue(BuffType.主动产能的双倍产出加成));
    }

    public float GetFactor()
    {

        float factor = 1.0f + BuffModelManager.GetValue(BuffType.主动产能);
        // During the boss flow the 超级订单时的总产能 buff is added on top of 主动产能.
        if (BattleFlow.IsBossFlow())
        {
            factor += BuffModelManager.GetValue(BuffType.超级订单时的总产能);

        }
        return factor;
    }



    public float GetFactorS()
    {
        float end = 1.0f + BuffModelManager.GetValue(BuffType.总产能);
        return end;
    }

    public float GetFactorR()
    {
        // Starts at 1 and adds each applicable buff, so these terms combine additively inside the
        // factor.
        float factorR = 1;
        if (BattleFlow.IsBossFlow())
        {
            factorR += BuffModelManager.GetValue(BuffType.超级订单时的总产能融资项);
        }

        factorR += BuffModelManager.GetValue(BuffType.主动产能初始值);
        factorR += BuffModelManager.GetValue(BuffType.在线时总产能初始值);

        return factorR;
    }

    /// <summary>
    /// Logs level, upgrade cost and attack for 16 blocks of 700 levels each, covering levels 1
    /// through 11200 with one Debug.Log per block.
    /// </summary>
    public void KMDebug()
    {

        string str = "Level\tCost\tAttack\n";
        int a = 1;
        Debug.Log(str + TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
        a = a + 700;
        Debug.Log(TestGetCostNAtk(a));
    }

    public string TestGetCostNAtk(int start)
    {
        string sb = string.Empty;
        for (int i = start; i < start + 700; i++)
        {
            // Each row holds the level, the single-level cost and the attack as BasicValue text,
            // separated by tabs.
            sb = sb + string.Empty + i + "\t" + new BasicValue(ModelActor.GetCost(i)) + "\t" + new BasicValue(ModelActor.GetAtk(i)) + "\n";
        }

        return sb;
    }

    public delegate void DelOnValueChange(PropType pt, string value);
    public static DelOnValueChange onValueChange;
    public static void Notify(PropType pt, string value)
    {
        if (onValueChange != null)
        {
            onValueChange(pt, value);
        }
    }

}
