/*
 * Runs reborn actions and keeps reborn passive skills in a shared BuffModel. Once the reborn
 * system is open, every reborn skill is added to the buff; before that, SetSkill writes values
 * onto the skills directly. Reborn totals the coin parts from RebornData, resets hero, floors and
 * levels, ranks the floor coin into one of four tiers and saves everything. Shop purchases raise
 * an item level and roll a new bonus for that slot; purchases made through BuyItem also first
 * apply the slot's pending bonus.
 */
using UnityEngine;
using ZenveRix;

public class RebornManager : Singleton<RebornManager>
{
    public delegate void DelOnReborn();
    public static DelOnReborn eventOnReborn;

    /// <summary>
    /// Breakdown of the coins granted by the last successful Reborn call; it is kept after the call
    /// returns.
    /// </summary>
    public static BasicValue LastFloorCoin = new BasicValue(0);
    public static BasicValue LastLevelCoin = new BasicValue(0);
    public static BasicValue LastPlayerCoin = new BasicValue(0);
    public static BasicValue LastOtherCoin = new BasicValue(0);
    public static BasicValue LastSumCoin = new BasicValue(0);

    static public BuffModel buffModel = new BuffModel("RebornSkill");

    /// <summary>
    /// Tier 2 target scaled by the coin factor and truncated, for example target 1000 with factor
    /// 0.2 gives 1200.
    /// </summary>
    private int Advise_Coin
    {
        get
        {
            float value = StaticRebornInit.GetTarget(2);
            value *= (1 + RebornData.RebornCoinFactor());
            return (int)value;
        }
    }
    private int Good_Coin
    {
        get
        {
            float value = StaticRebornInit.GetTarget(3);
            value *= (1 + RebornData.RebornCoinFactor());
            return (int)value;
        }
    }
    private int Best_Coin
    {
        get
        {
            float value  =StaticRebornInit.GetTarget(4);
            value *= (1 + RebornData.RebornCoinFactor());
            return (int)value;
        }
    }
    RebornData Data
    {
        get { return RebornData.instance; }
    }

    private void Start()
    {
        PVPPlayerManager.eventOnLevel += OnPvpLv;
    }
    protected override void Init()
    {
        base.Init();

        if (Data != null)
        {
        }

        GameSystemData.eventOnValue += OnOpen;

        // Checks once at start-up in case the reborn system is already open, since no event would
        // arrive for that.
        OnOpen(ED_GameSystem.Angel, 0);
    }
    void OnDestroy()
    {
        RemoveSkill();
        GameSystemData.eventOnValue -= OnOpen;

        PVPPlayerManager.eventOnLevel -= OnPvpLv;
    }
    bool isOpenSystem;
    /// <summary>
    /// Both arguments are ignored; any GameSystemData change re-checks whether Reborn is open, and
    /// the handler unsubscribes after the first success so the skills are added once.
    /// </summary>
    void OnOpen(ED_GameSystem e, int v)
    {
        if (GameSystemData.instance.IsOpen(ED_GameSystem.Reborn))
        {
            GameSystemData.eventOnValue -= OnOpen;
            //初始化技能
            InitSkill();
        }
    }
    void InitSkill()
    {
        isOpenSystem = true;
        Debug.Log("融资系统开启，技能添加");
        //老板固有技能
        AddSkill(Data.heroSkill);
        AddSkill(Data.rebornFactorSkill);
        //融资商店产生的技能
        for (int i = 0; i < Data.shopItems.Count; i++)
        {
            AddSkill(Data.shopItems[i].modelSkill);
        }
        //融资商店条目产生的奖励技能
        for (int i = 0; i < Data.bonusItems.Count; i++)
        {
            AddSkill(Data.bonusItems[i].skill);
        }

    }


    /// <summary>
    /// Before the system opens nothing is added; InitSkill adds every skill after it sets
    /// isOpenSystem.
    /// </summary>
    void AddSkill(ModelPassiveSkill skill)
    {
        if (isOpenSystem)
        {
            buffModel.AddPassiveSkill(skill);
        }
    }
    void RemoveSkill()
    {
        if (isOpenSystem)
        {
            buffModel.ClearSkills();
        }
    }
    /// <summary>
    /// When the system is open the value goes through the buff model so the active buff is updated;
    /// otherwise the value is stored on the skill and takes effect when InitSkill adds it.
    /// </summary>
    void SetSkill(ModelPassiveSkill skill, float value)
    {
        if (isOpenSystem)
        {
            buffModel.SetValueToPassiveSkill(skill, value);
        }else
        {
            skill.SetValue(value);
        }
    }
    /// <summary>
    /// Recomputes both built-in skills from the tier counters, so it must run after Reborn updates
    /// a counter.
    /// </summary>
    void RefreshDefaultSkill()
    {
        //老板固有的被动技能
        SetSkill(Data.heroSkill, Data.HeroSkillPercentFactor);

        SetSkill(Data.rebornFactorSkill, Data.FactorByCount);

    }
    void OnPvpLv(int level)
    {
        ModelVersus modelpvp = StaticVersus.Instance().GetModel(level);
        // skillbox 0 means this PvP level gives no shop item; otherwise it is a 1-based index into
        // shopItems.
        if (modelpvp.skillbox != 0) 
        {
            int index = modelpvp.skillbox -1;
            ModelVersusSkill item = RebornData.instance.shopItems[index];
            RebornData.instance.BuyItem(item);
            // Unlike BuyItem, this path does not apply the slot's pending bonus before rolling a
            // new one.
            SetSkill(item.modelSkill, item.Value);
            RebornData.instance.RefreshBonusSkill(item);
            RebornData.instance.SaveData();
            Debug.Log("解锁了第" + modelpvp.skillbox + "融资条目");
            //红点显示
            ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.Reborn, 1);
            ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
        }

    }
    /// <summary>
    /// 融资
    /// </summary>
    public bool Reborn()
    {

        // All parts are read before any reset, because they depend on the current hero level,
        // floors and level number.
        LastPlayerCoin = new BasicValue(RebornData.instance.GetPlayerCoin());
        LastFloorCoin = new BasicValue(RebornData.instance.GetAllFloorCoin());
        LastLevelCoin = new BasicValue(RebornData.instance.GetLevelCoin());
        LastOtherCoin = new BasicValue(RebornData.instance.nextRebornCoin);
        LastSumCoin = LastPlayerCoin + LastFloorCoin + LastLevelCoin + LastOtherCoin;
        // With nothing to gain, a toast is shown and nothing is reset or saved.
        if (LastSumCoin == new BasicValue(0))
        {
            ToastManager.Show("你当前的无融资数额，投资人毫无感兴趣");
            return false;
        }
        //更新数据值
        FloorCaseManager.instance.Reborn();
        HeroData.instance.AddBasicValue(E_HeroAttribute.RebornCoin, LastSumCoin);
        HeroData.instance.SetData(E_HeroAttribute.LastRebornTime, TimeManager.GetCurTime().ToString());
        HeroData.instance.Reborn();
        FloorData.instance.Reborn();
        LevelData.Reborn();

        // Before the reborn guide is finished, no tier counter or LastSkillAdd value is recorded.
        if (GuideData.instance.IsFinishFlow(ED_Guide.Reborn))
        {
            int sum = LastFloorCoin.intValue;
            // Ranks by floor coins only, from the highest threshold down; the third tier
            // increments BestCount and the top tier increments NewBestCount.
            if (sum >= Best_Coin)
            {
                RebornData.instance.AddData(ED_RebornData.NewBestCount, 1);
                LastSkillAdd = RebornData.AddRebornByNewBeset;
                LastSkillAdd2 = RebornData.AddActorspdByNewBest;
            }
            else if (sum >= Good_Coin)
            {
                RebornData.instance.AddData(ED_RebornData.BestCount, 1);
                LastSkillAdd = RebornData.AddRebornByBest;
                LastSkillAdd2 = RebornData.AddActorspdByBest;
            }
            else if (sum >= Advise_Coin)
            {
                RebornData.instance.AddData(ED_RebornData.AdviseCount, 1);
                LastSkillAdd = RebornData.AddRebornByNormal;
                LastSkillAdd2 = RebornData.AddActorspdByNormal;
            }
            else
            {
                RebornData.instance.AddData(ED_RebornData.BadCount, 1);
                LastSkillAdd = RebornData.AddRebornByBad;
                LastSkillAdd2 = RebornData.AddActorspdByBad;
            }
        }
        else
        {
            Debug.Log("首次融资！！！！！！！！！");
        }

        RefreshDefaultSkill();
        //重置金币
        HeroData.instance.SetBasicValue(E_HeroAttribute.Gold, LastSumCoin *10);


        // Everything is saved before BattleFlow starts and the reborn event fires.
        RebornData.instance.SaveData();
        HeroData.instance.SaveData();
        FloorData.instance.SaveData();
        LevelData.instance.SaveData();
        //开始转生后的流程

        BattleFlow.BeginFlow();
        //触发融资事件
        if (eventOnReborn != null)
        {
            eventOnReborn();

        }
		//成就系统记录
		StatisticsData.instance.AddInt (E_Statistic.AwakeCount,1);
        //数据统计
        UnityEngine.Analytics.Analytics.CustomEvent("reborn");
        return true;
    }
    /// <summary>
    /// 购买融资条目（使用融资币）
    /// </summary>
    /// <param name="item"></param>
    public bool BuyItemByRebornCoin(ModelVersusSkill item)
    {
        if (!item.HasRebornCoinToUpgrade())
        {
            ToastManager.Show("融资币不够");
            return false;
        }
        return BuyItem(item, true);
    }
    /// <summary>
    /// 购买融资条目（使用小红花）
    /// </summary>
    /// <param name="item"></param>
    public bool BuyItemByDiamond(ModelVersusSkill item)
    {
        if (!item.HasRedFlowerToUpgrade())
        {
            ToastManager.Show("小红花不够");
            return false;
        }
        return BuyItem(item,false);
    }
    /// <summary>
    /// 购买融资条目
    /// </summary>
    /// <param name="item"></param>
    bool BuyItem( ModelVersusSkill item,bool useReborn)
    {
        if (item.IsMaxLevel)
        {
            ToastManager.Show("已经达到最高级");
            return false;
        }
        if (useReborn)
        {
            // The cost is subtracted without another check here; the public callers check the
            // balance first.
            HeroData.instance.AddBasicValue(E_HeroAttribute.RebornCoin, -( new BasicValue(item.Cost)));
        }
        else
        {
            HeroData.instance.AddBasicValue(E_HeroAttribute.Diamond, -( new BasicValue(item.Diamond)));
        }
        // Incremented before RefreshBonusSkill, which reads it to decide the every-tenth purchase
        // bonus.
        RebornData.instance.AddData(ED_RebornData.BuyItemCount, 1);
        RebornData.instance.BuyItem(item);

        SetSkill(item.modelSkill, item.Value);

        // The bonus rolled by the previous purchase of this item is applied now: its value at the
        // saved step is added to the bonus skill.
        ModelRebornBonus rebornBonus = Data.GetBonusItem(item);
        if(rebornBonus != null)
        {
            int value  = Data.GetBonusValue(item);
            SetSkill(rebornBonus.skill, rebornBonus.skill.addValue + value);
        }

        // A new bonus is rolled for the slot after the old one has been applied.
        Data.RefreshBonusSkill(item);
        RebornData.instance.SaveData();
        HeroData.instance.SaveData();
        if (useReborn)
        {
            StatisticsData.instance.AddInt(E_Statistic.BuyInRebornCount, 1);
            StatisticsData.instance.SaveData();
        }
        return true;
    }


    /// <summary>
    /// 计算获得重生积分
    /// </summary>
    [HideInInspector]
    public static float LastSkillAdd;
    public static float LastSkillAdd2;
    #region 升级后
    /// <summary>
    /// 输出计算结果，显示到UI上
    /// </summary>
    public void OutString(out string content1, out string rebornCoin, out string skill01, out string content2, out string skill03)
    {
        // Before the reborn guide is finished, fixed first-reborn texts are returned; after that,
        // texts for the tier from GetRebornLevel are returned.
        content1 = content2 = string.Empty;
        skill01 = "融资币获取速度+";
        skill03 = "老板工作效率+";
        rebornCoin = new BasicValue(RebornData.instance.GetRebornCoinSum()).ToString();

        if (!GuideData.instance.IsFinishFlow(ED_Guide.Reborn))
        {
            content1 = "首轮融资，您将获得";
            content2 = string.Empty;
            skill01 = "融资币可以用来升级角色";
            skill03 = "也可以升级融资条目";
            return;
        }
        int index = GetRebornLevel();
        content1 = StaticRebornInit.GetTitle(index);
        content2 = StaticRebornInit.GetDesc(index);
        skill01 = skill01 + StaticRebornInit.GetRebornC(index)+"%";
        skill03 = skill03 + StaticRebornInit.GetActorspd(index) + "%";
    }
    /// <summary>
    /// 计算的是这次融资获得的融资币对应那种重生档次
    /// </summary>
    /// <returns></returns>
    public int GetRebornLevel()
    {
        //使用场景金币来计算
        double coin = RebornData.instance.GetAllFloorCoin();

        // Same thresholds as Reborn, returning tier 1 to 4 for StaticRebornInit rows, for example
        // coins at least Good_Coin but below Best_Coin give 3.
        int index = 1;
        if (coin >= Best_Coin)
        { index = 4; }
        else if (coin >= Good_Coin)
        { index = 3; }
        else if (coin >= Advise_Coin)
        { index = 2; }

        return index;
    }
    #endregion

    public bool CanRebornByHeroLevel()
    {
        int level = GlobalParms.GetInt("reborn_limit_level");
        // The requirement grows by 25 levels per past reborn and is capped, for example base 50
        // with 3 reborns gives 125, limited to a maximum of 100.
        level += 25 * RebornData.instance.SumCount;
        int levelMax = GlobalParms.GetInt("reborn_limit_level_max");
        if(level > levelMax)
        {
            level = levelMax;
        }
        if(HeroData.instance.Level < level)
        {
            return false;
        }
        return true;
    }
    string TestStr()
    {
        string s = string.Empty;
        s += " 最差重生次数-------------------" + RebornData.instance.GetData(ED_RebornData.BadCount) + "\n";
        s += " 建议重生次数-------------------" + RebornData.instance.GetData(ED_RebornData.AdviseCount) + "\n";
        s += " 最好重生次数-------------------" + RebornData.instance.GetData(ED_RebornData.BestCount) + "\n";
        return s;
    }
    public void KMDebug()
    {
        Debug.Log(TestStr(), gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
