/*
 * Persists the hero's currencies and level in the ZenveRix.LocalString keyed string store, keyed
 * by E_HeroAttribute. Gold, Diamond, rebornCoin and OfflineAward are cached in fields that load
 * lazily from the stored strings; null, or -1 for diamonds, means a field is not loaded yet.
 * SetBasicValue and SaveData write the cached values back, and the Reset methods reload them after
 * ExternalLoad. Setting Level recomputes the costs of the next 1, 10 and 100 levels, raises the
 * level events and raises the highest-level statistic. GetDefaultValue supplies the value for any
 * key missing from storage.
 */
using UnityEngine;
using System;

public class HeroData : ZenveRix.LocalString<HeroData, E_HeroAttribute>
{
    public delegate void DelOnBasicValue(BasicValue ev);
    /// <summary>
    /// 金币此处只有获得 所以有持续监听 其他的改变属性处 实时更新
    /// </summary>
    public static DelOnBasicValue eventOnAddGold;

    /// <summary>
    /// 当前游戏内金币总数
    /// </summary>
    private BasicValue mGold = null;

    public delegate void DelOnInt(int level);
    /// <summary>
    /// 钻石此处只有获得 所以有持续监听 其他的改变属性处 实时更新
    /// </summary>
    public static DelOnInt eventOnDiamond;

    /// <summary>
    /// 当前钻石总数
    /// </summary>
    private int mDiamond = -1;

    /// <summary>
    /// Raised by AddBasicValue with the reborn-coin amount added.
    /// </summary>
    public static DelOnBasicValue eventOnAddRebornCoin;
    private BasicValue mRebornCoin = null;


    public BasicValue Gold
    {
        get
        {
            if (mGold == null)
            {
                ResetGold();
            }
            return mGold;
        }
        private set
        {
            mGold = value;
        }
    }

    public int Diamond
    {
        get
        {
            if (mDiamond == -1)
            {
                ResetDiamond();
            }

            return mDiamond;
        }
        // The setter only updates the cache and raises the event; persistence happens in
        // SetBasicValue or SaveData.
        private set
        {
            mDiamond = value;

            if (eventOnDiamond != null)
            {
                eventOnDiamond(value);
            }
        }
    }
    public BasicValue rebornCoin
    {
        get
        {
            if (mRebornCoin == null)
            {
                ResetRebornCoin();
            }

            return mRebornCoin;
        }
        private set
        {
            mRebornCoin = value;
        }
    }

    /// <summary>
    /// These three costs cover 1, 10 and 100 levels above the current one. They stay null until
    /// LoadData, ExternalLoad, ClearData or a level change fills them.
    /// </summary>
    public BasicValue bvUpdateCost01 { get; private set; }
    public BasicValue bvUpdateCost10 { get; private set; }
    public BasicValue bvUpdateCost100 { get; private set; }
    /// <summary>
    /// 升级~
    /// </summary>
    public int Level
    {
        get
        {
            return GetInt(E_HeroAttribute.Level);
        }
        private set
        {
            // Costs are computed from value+1. At a new level of 5, for example, bvUpdateCost10 is
            // GetCost10(6), which is GetSigma(16) − GetSigma(6).
            bvUpdateCost01 = new BasicValue(ModelActor.GetCost(value + 1));
            bvUpdateCost10 = new BasicValue(ModelActor.GetCost10(value + 1));
            bvUpdateCost100 = new BasicValue(ModelActor.GetCost100(value + 1));
            if (eventOnAddLevel != null)
            {
                // The stored level is read before SetData overwrites it, so listeners get the
                // change. A Reborn from level 30 passes −29.
                int lv = GetInt(E_HeroAttribute.Level);
                eventOnAddLevel(value - lv);
            }
            // The new level is stored before eventOnLevel is raised, so listeners that read Level
            // see the new value.
            SetData(E_HeroAttribute.Level, value.ToString());
            if (eventOnLevel != null)
            {
                eventOnLevel(value);
            }
            // PlayerHighLevel only ever increases here, so a Reborn keeps the record.
            int h = ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.GetInt(E_Statistic.PlayerHighLevel);
            if (h < value)
            {
                ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SetData(E_Statistic.PlayerHighLevel, value.ToString());
                ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SaveData();
            }
        }
    }
    public static DelOnInt eventOnLevel;

    public static DelOnInt eventOnAddLevel;

    /// <summary>
    /// 用于离线奖励
    /// </summary>
    private BasicValue mOffAward = null;
    public BasicValue OfflineAward
    {
        get
        {
            if (mOffAward == null)
            {
                ResetOffAward();
            }

            return mOffAward;
        }
        private set
        {
            mOffAward = value;
            if (eventOnOfflineAward != null)
            {
                eventOnOfflineAward(value);
            }
        }
    }

    public static DelOnBasicValue eventOnOfflineAward;


    /// <summary>
    /// 上次最新登录的时间
    /// </summary>
    public DateTime LastLoginTime
    {
        get
        {
            return TimeManager.GetDateTime(GetData(E_HeroAttribute.LastLoginTime));
        }
    }

    private void ResetGold()
    {
        // Goes through GetDouble, whose double.Parse throws on a stored string that is not
        // numeric.
        mGold = new BasicValue(GetDouble(E_HeroAttribute.Gold));
    }
    private void ResetDiamond()
    {
        mDiamond = GetInt(E_HeroAttribute.Diamond);
    }

    private void ResetRebornCoin()
    {
        mRebornCoin = new BasicValue(GetDouble(E_HeroAttribute.RebornCoin));
    }

    private void ResetOffAward()
    {
        // Unlike the other caches, this one is built from the raw stored string rather than
        // through GetDouble.
        mOffAward = new BasicValue(GetData(E_HeroAttribute.OfflineAward));
    }
    /// <summary>
    /// Recomputes the upgrade costs from the stored level without raising any level events or
    /// statistics.
    /// </summary>
    private void ResetLevel()
    {
        int lv = GetInt(E_HeroAttribute.Level);
        bvUpdateCost01 = new BasicValue(ModelActor.GetCost(lv + 1));
        bvUpdateCost10 = new BasicValue(ModelActor.GetCost10(lv + 1));
        bvUpdateCost100 = new BasicValue(ModelActor.GetCost100(lv + 1));
    }
    //-------------virtual -------
    public override void LoadData()
    {
        // The base load must run first so that GetInt reads the freshly loaded level.
        base.LoadData();
        ResetLevel();
    }

    /// <summary>
    /// 本地没有的时候可以走默认的
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    protected override string GetDefaultValue(E_HeroAttribute e)
    {
        string output = string.Empty;
        switch (e)
        {
            case E_HeroAttribute.WheelStartTime:
            case E_HeroAttribute.OfflineTime:
            case E_HeroAttribute.OfflineTimeByMain:
                // Time keys default to the current time, so on a fresh store the elapsed time
                // measured from them starts near zero.
                output = TimeManager.GetCurTime().ToString();
                break;
            case E_HeroAttribute.Level:
                output = 1.ToString();
                break;
            case E_HeroAttribute.NextRebornCoin:
                // 获取下一个重生币的值
                output = GlobalParms.GetInt("guide_reborn_count") + string.Empty;
                break;
            default:
                // Every other key defaults to "0", so Gold, Diamond and the rest parse to zero on
                // a fresh store.
                output = 0.ToString();
                break;
        }
        return output;
    }
    public override void ExternalLoad(string jsonText)
    {
        // After the store is replaced from JSON, every cache is reloaded; otherwise SaveData would
        // write the old in-memory values back over it.
        base.ExternalLoad(jsonText);
        ResetGold();
        ResetDiamond();
        ResetRebornCoin();
        ResetOffAward();
        ResetLevel();
    }

    //节点已存在的数据 重新覆盖
    public void AddBasicValue(E_HeroAttribute key, BasicValue ev)
    {
        string nowValue = GetData(key);
        // An absent or empty value counts as zero before the addition.
        if (string.IsNullOrEmpty(nowValue))
        {
            nowValue = 0.ToString();
        }

        BasicValue bv = new BasicValue(nowValue);
        // For example, a stored 100 plus an ev of 25 stores 125 through SetBasicValue, which also
        // updates the matching cache.
        bv += ev;
        SetBasicValue(key, bv);
        switch (key)
        {
            case E_HeroAttribute.Gold:
                // Only positive gold amounts count toward CollectGoldCount, but eventOnAddGold is
                // raised for any amount, including negative ones.
                if (ev > new BasicValue(0))
                {
                    ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.AddEatValue(E_Statistic.CollectGoldCount, ev);
                }
                if (eventOnAddGold != null)
                {
                    eventOnAddGold(ev);
                }
                break;
            case E_HeroAttribute.RebornCoin:
                if (eventOnAddRebornCoin != null)
                {
                    eventOnAddRebornCoin(ev);
                }
                break;
        }
    }

    public void SetBasicValue(E_HeroAttribute key, BasicValue ev)
    {
        // Diamond is stored as an integer string; all other keys, including ones outside the
        // switch, are stored as double text.
        bool isFloat = true;
        switch (key)
        {
            case E_HeroAttribute.Gold:
                Gold = ev;
                break;
            case E_HeroAttribute.Diamond:
                Diamond = ev.intValue;
                isFloat = false;
                break;
            case E_HeroAttribute.OfflineAward:
                OfflineAward = ev;
                break;
            case E_HeroAttribute.RebornCoin:
                rebornCoin = ev;
                break;
            default:
                break;
        }
        SetData(key, isFloat ? ev.GetDouble().ToString() : ev.intValue.ToString());
    }


    public void UpgradeHero()
    {
        // Goes through the Level setter, so the costs, events and statistics all update; this
        // method does not check gold.
        Level++;
    }
    public void UpgradeHero10()
    {
        Level += 10;
    }

    public void UpgradeHero100()
    {
        Level += 100;
    }

    /// <summary>
    /// Resets the level to 1 (raising eventOnAddLevel with a negative delta), gold to 1 and the
    /// offline award to 0, and clears NextRebornCoin. Diamonds and reborn coins are left untouched.
    /// </summary>
    public void Reborn()
    {
        Level = 1;
        BasicValue bv = new BasicValue(0);

        Gold = new BasicValue(1);
        OfflineAward = bv;
        //清空当前下一个重生币的监测
        SetData(E_HeroAttribute.NextRebornCoin, "0");

    }

    public override string SaveData()
    {
        //并不重复赋值 但是可以保证内存数据最新
        SetData(E_HeroAttribute.RebornCoin, rebornCoin.GetDouble().ToString());
        SetData(E_HeroAttribute.Gold, Gold.GetDouble().ToString());
        SetData(E_HeroAttribute.Diamond, Diamond.ToString());
        SetData(E_HeroAttribute.OfflineAward, this.OfflineAward.GetDouble().ToString());
        // OfflineTime is stamped only while online time is available. CalcOfflineAward measures
        // elapsed offline time from this value.
        if (AV_Manager.IsOnlineTime)
        {
            SetData(E_HeroAttribute.OfflineTime, TimeManager.GetCurTime().ToString());
        }
        SetData(E_HeroAttribute.Level, Level.ToString());

        return base.SaveData();
    }


    public double GetDouble(E_HeroAttribute e) //+=左边double,不能接收Float类型
    {
        string str = GetData(e);
        // double.Parse throws a FormatException on empty or non-numeric text.
        return double.Parse(str);
    }

    public override void ClearData()
    {
        base.ClearData();

        // After the base clear the caches are set directly. Level goes through its setter, so the
        // costs are rebuilt and the level events fire.
        mGold = new BasicValue(0);
        mDiamond = 0;
        mRebornCoin = new BasicValue(0);
        Level = 1;
        mOffAward = new BasicValue(0);
        SetData(E_HeroAttribute.NextRebornCoin, GlobalParms.GetInt("guide_reborn_count") + string.Empty);
    }
}
