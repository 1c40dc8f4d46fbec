/*
 * Keeps the saved state of the reborn system as ED_RebornData integer slots. These slots hold
 * counters of past reborns by tier, the six shop item levels, bonus skill values, and a bonus id
 * and step for each shop slot. LoadData builds the floors, shop items and bonus items once and
 * subscribes to hero level, level number and floor unlock events. Those handlers recompute the
 * projected reborn coin total and, through preRebornCoin, raise eventAddRebornCoin with the
 * change. Every coin part is scaled by the global reborn coin buff, and SaveData and ExternalLoad
 * copy shop and bonus values between the models and the slots.
 */
using UnityEngine;
using ZenveRix;
using System;
using System.Collections.Generic;
using System.Linq;

public class RebornData : LocalInt<RebornData, ED_RebornData>
{
    public delegate void DelOnRebornCoin(BasicValue v);
    /// <summary>
    /// Raised by the preRebornCoin setter with the difference between the new and the previous
    /// projected coin total, not with the total itself.
    /// </summary>
    public static DelOnRebornCoin eventAddRebornCoin;
    /// <summary>
    /// One entry for each StaticReborn row from index 3 on, filled once in LoadData.
    /// </summary>
    public System.Collections.Generic.List<RebornFloor> rebornFloors = new List<RebornFloor>();
    /// <summary>
    /// Six shop items with ids 1 to 6, whose levels are kept in slots 5 to 10.
    /// </summary>
    public System.Collections.Generic.List<ModelVersusSkill> shopItems = new List<ModelVersusSkill>();
    /// <summary>
    /// One bonus per StaticRebornBonus row, in allID order; its skill value is kept in slots
    /// starting at 11.
    /// </summary>
    public System.Collections.Generic.List<ModelRebornBonus> bonusItems = new List<ModelRebornBonus>();
    /// <summary>
    /// Player level at the last step change; OnPlayerLevel compares the step of this value, not of
    /// the previous event, so the total is recomputed only when a step boundary is crossed.
    /// </summary>
    int prePlayerLevel;
    /// <summary>
    /// Level number at the last step change, used the same way by OnLevelNum.
    /// </summary>
    int preLevelNum;


    public ModelPassiveSkill heroSkill = new ModelPassiveSkill(700096, 0);
    public ModelPassiveSkill rebornFactorSkill = new ModelPassiveSkill(700013, 0);
    /// <summary>
    /// Guards LoadData so repeated loads do not add floors, shop items, bonus items or event
    /// subscriptions twice.
    /// </summary>
    bool isInit;

    public RebornData()
    {
        
    }

    /// <summary>
    ///  当前购买的条目数量
    /// </summary>
    public int buyCount
    {
        // Counts shop items with a level above zero; an item at level 0 counts as not bought.
        get
        {
            int c = 0;
            for (int i = 0; i < shopItems.Count; i++)
            {
                if (shopItems[i].level > 0)
                {
                    c++;
                }
            }
            return c;
        }
    }

    #region 老板技能
    public static float AddRebornByBad
    {
        get
        {
            return StaticRebornInit.GetRebornC(1);
        }
    }
    public static float AddRebornByNormal
    {
        get
        {
            return StaticRebornInit.GetRebornC(2);
        }
    }
    public static float AddRebornByBest
    {
        get
        {
            return StaticRebornInit.GetRebornC(3);
        }
    }
    public static float AddRebornByNewBeset
    {
        get
        {
            return StaticRebornInit.GetRebornC(4);
        }
    }
    public float FactorByCount
    {
        get
        {
            // Weights each reborn tier counter by that tier's rebornc value, for example 2 bad
            // reborns at 5 plus 1 advised at 10 gives 20.
            return (GetData(ED_RebornData.BadCount) * AddRebornByBad +
               GetData(ED_RebornData.AdviseCount) * AddRebornByNormal +
               GetData(ED_RebornData.BestCount) * AddRebornByBest + 
               GetData(ED_RebornData.NewBestCount) * AddRebornByNewBeset);
        }
    }
    public string DescRebornAdd
    {
        get
        {
             // The factor is a fraction, so 0.15 is shown as +15%.
             float rebornFactor = RebornCoinFactor();
            string info = "融资币获取+" + rebornFactor * 100 + "%";
            return info;
        }
    }


    //skill03
    public string DescHeroAtkSpeed
    {
        get
        {
            string info = "老板效率+" + heroSkill.addValue + "%";
            return info;
        }
    }


    public static float AddActorspdByBad
    {
        get { return StaticRebornInit.GetRebornC(1); }
    }
    public static float AddActorspdByNormal
    {
        get
        {
            return StaticRebornInit.GetRebornC(2);
        }
    }
    public static float AddActorspdByBest
    {
        get
        {
            return StaticRebornInit.GetRebornC(3);
        }
    }
    public static float AddActorspdByNewBest
    {
        get
        {
            return StaticRebornInit.GetRebornC(4);
        }
    }
    public float HeroSkillPercentFactor
    {
        get {
            // Uses the same rebornc column as FactorByCount through the AddActorspd properties, so
            // both sums come out equal for the same counters.
            return (GetData(ED_RebornData.BadCount) * AddActorspdByBad) +
               (GetData(ED_RebornData.AdviseCount) * AddActorspdByNormal) +
               (GetData(ED_RebornData.BestCount) * AddActorspdByBest) +
               (GetData(ED_RebornData.NewBestCount) * AddActorspdByNewBest);
        }
    }
    public int SumCount
    {
        get {
            // Total number of recorded reborns over all four tiers; CanRebornByHeroLevel raises
            // the level requirement with it.
            int c = 0;
            c += GetData(ED_RebornData.BadCount);
            c += GetData(ED_RebornData.AdviseCount);
            c += GetData(ED_RebornData.BestCount);
            c += GetData(ED_RebornData.NewBestCount);
            return c;
        }
    }
    #endregion



    /// <summary>
    /// Last projected coin total; LoadData and ExternalLoad assign it directly so a load does not
    /// raise eventAddRebornCoin.
    /// </summary>
    double mPreRC;
    double preRebornCoin {
        set {
            // The event receives the delta, which is computed before the stored value is replaced;
            // assigning the same value raises nothing.
            if (value != mPreRC)
            {
                BasicValue newValue = new BasicValue(value - mPreRC);
                if (eventAddRebornCoin != null)
                {
                    eventAddRebornCoin(newValue);
                }
                mPreRC = value;
            }
        }
        get { return mPreRC; }
    }


    public double nextRebornCoin
    {
        get {
            // HeroData keeps this value as a string; Double.Parse throws if it is not a number.
            return (System.Double.Parse(HeroData.instance.GetData(E_HeroAttribute.NextRebornCoin)));
        }
    }
    public override void LoadData()
    {
        base.LoadData();
        if (!isInit)
        {
            isInit = true;
            // ids is only used for its length; each floor receives the loop index i, not ids[i].
            int[] ids = StaticReborn.Instance().allID;
            int step = 3;
            //init RebornFloors
            for (int i = step; i < ids.Length; i++)
            {
                RebornFloor floor = new RebornFloor(i);
                rebornFloors.Add(floor);
            }
            // These subscriptions let the projected total follow hero level, unlocked floors and
            // level number; they happen inside the isInit guard, so they are made once.
            HeroData.eventOnLevel += OnPlayerLevel;
            prePlayerLevel = HeroData.instance.Level;

            FloorData.eventOnUnlock += OnUnlockFloor;
            FloorData.eventOnFloorSkillUnlock += OnUnlockFloor;
            LevelData.eventOnValue+= OnLevelNum;
            preLevelNum = LevelData.GetLevelNum();
            // InitSkill reads the loaded slots, so it must run after base.LoadData.
            InitSkill();
            Debug.Log("重生技能加入完成");

            // The baseline is set after the floors and skills exist so that the first real change
            // produces a correct delta.
            mPreRC = GetRebornCoinSum();
        }
    }

    public override string SaveData()
    {
        // Shop item levels go to slots 5 to 10 in list order, which matches the order
        // InitShopSkill reads them in.
        int start = 5;
        for (int i = 0; i < shopItems.Count; i++)
        {
            ED_RebornData ed = (ED_RebornData)(start + i);
            SetData(ed, shopItems[i].level);
        }
        // Bonus skill values go to slots 11 onward; addValue is truncated to int when stored.
        start = 11;
        for (int i = 0; i < bonusItems.Count; i++)
        {
            ED_RebornData ed = (ED_RebornData)(start + i);
            SetData(ed, (int)bonusItems[i].skill.addValue);
        }
        return base.SaveData();
    }
    void InitSkill()
    {
        //英雄技能
        float value = HeroSkillPercentFactor;
        // A zero sum leaves the skill at the value it was created with.
        if (value > 0)
        {
            heroSkill.SetValue(value);
        }
        //融资技能
        value = FactorByCount;
        if (value > 0)
        {
            rebornFactorSkill.SetValue(value);
        }
        //融资条目
        InitShopSkill();
        //融资奖励
        InitBonusSkill();
    }
    /// <summary>
    /// 读取融资商店的被动技能
    /// </summary>
    void InitShopSkill()
    {
        int step = 5;
        for (int i = 0; i < 6; i++)
        {
            // Slot 5 + i holds the saved level of the shop item with id i + 1.
            int item = GetData((ED_RebornData)(step + i));
            ModelVersusSkill md = new ModelVersusSkill(i + 1, item);
            shopItems.Add(md);
        }
    }
    void InitBonusSkill()
    {
        int step = 11;
        int[] ids = StaticRebornBonus.Instance().allID;
        for (int i = 0; i < ids.Length; i++)
        {
            // Slot 11 + i holds the saved value of the i-th bonus id.
            int value = GetData((ED_RebornData)(step + i));
            ModelRebornBonus md = new ModelRebornBonus(ids[i], value);
            bonusItems.Add(md);
        }
    }
    public override void ExternalLoad(string jsonText)
    {
        // After the base reload, the existing models are updated in place with Reload instead of
        // being rebuilt, so skills already registered with the buff stay the same objects.
        base.ExternalLoad(jsonText);
        int start = 5;
        for (int i = 0; i < shopItems.Count; i++)
        {
            ED_RebornData ed = (ED_RebornData)(start + i);
            int curLevel = GetData(ed);
            shopItems[i].Reload(curLevel);
        }
        start = 11;
        for (int i = 0; i < bonusItems.Count; i++)
        {
            ED_RebornData ed = (ED_RebornData)(start + i);
            int curValue = GetData(ed);
            bonusItems[i].Reload(curValue);
        }
        // The step baselines and coin baseline are reset to the loaded state, so the next event
        // compares against it and no delta is raised for the load itself.
        preLevelNum = LevelData.GetLevelNum();
        prePlayerLevel = HeroData.instance.Level;

        mPreRC = GetRebornCoinSum();
    }

    void OnPlayerLevel(int level)
    {
        // Levels 0 to 49 are step 1, 50 to 99 step 2, and so on; a change from 49 to 50 triggers a
        // recompute.
        int preStep = GetPlayerStep(prePlayerLevel);
        int curStep = GetPlayerStep(level);
        if(preStep != curStep)
        {
            prePlayerLevel = level;
            preRebornCoin = GetRebornCoinSum();
        }
    }
    void OnLevelNum(E_LevelData e, int curlevelNum)
    {
        // Only changes of the current level number matter; other E_LevelData values are ignored.
        if(e== E_LevelData.CurLevel)
        {
            int preStep = GetLevelStep(preLevelNum);
            int curStep = GetLevelStep(curlevelNum);
            if (preStep != curStep)
            {
                preLevelNum = curlevelNum;
                double c = GetRebornCoinSum();
                preRebornCoin = c;
            }
        }
    }

    /// <summary>
    /// Shared by floor unlock and floor skill unlock events; the model argument is not used, and
    /// the whole total is recomputed.
    /// </summary>
    void OnUnlockFloor(ModelFloor m)
    {
        double c = GetRebornCoinSum();
        preRebornCoin = c;
    }
    public double GetRebornCoinSum()
    {
        // The projected reward of a reborn right now: floors, hero level and level number (each
        // already scaled by the coin factor) plus the stored NextRebornCoin value, which is added
        // unscaled.
        return GetAllFloorCoin() + GetPlayerCoin() + GetLevelCoin() + nextRebornCoin;
    }

    /// <summary>
    /// 计算场景重生币
    /// </summary>
    /// <returns></returns>
    public double GetAllFloorCoin()
    {
        double c = GetAllFloorCoinNotFactor();
        // For example, a raw floor total of 200 with a factor of 0.5 gives 300.
        c *= (1 + RebornCoinFactor());
        return c;
    }

    /// <summary>
    /// 计算场景重生币
    /// </summary>
    /// <returns></returns>
    public double GetAllFloorCoinNotFactor()
    {
        double c = 0;
        for (int i = 0; i < rebornFloors.Count; i++)
        {
            // Each floor returns 0 while it is locked.
            c += rebornFloors[i].GetFloorReborn();
        }
        return c;
    }

    public double GetPlayerCoin()
    {
        int level = HeroData.instance.Level;
        return GetPlayerCoin(level);
    }
    public double GetPlayerCoin(int level)
    {
        // StaticRebornActor sums the table rows up to this level, then the coin factor is applied.
        double r = StaticRebornActor.Instance().GetRebornCoin(level);
        r *= (1 + RebornCoinFactor());
        return r;
    }
    int GetPlayerStep(int level)
    {
        int count = 50;
        // Levels 26 to 49 return 1, which is the same result the division below gives for them.
        if(level >25&&level<50)
        {
            return 1;
        }
        int result = level / count + 1;
        return result;
    }
    public double GetLevelCoin()
    {
        int level = LevelData.GetLevelNum();
        float init = StaticReborn.Instance().GetFloat(2, "init");
        float time = StaticReborn.Instance().GetFloat(2, "time");
        int step = GetLevelStep(level);
        // This is the sum of a geometric series with step terms starting at init, for example init
        // 10, time 2, step 3 gives 10 + 20 + 40 = 70; the result is scaled and rounded.
        double r = init * (1 - System.Math.Pow(time, step)) / (1 - time);
        r *= (1 + RebornCoinFactor());
        return System.Math.Round(r);
    }
    int GetLevelStep(int level)
    {
        int count = 5;
        // Five levels per step with the first ten levels giving 0, for example level 12 gives 11 /
        // 5 - 1 = 1 and level 1 gives -1, which is clamped to 0.
        int result = (level - 1) / count - 1;
        if (result < 0)
            result = 0;

        return result;
    }


    /// <summary>
    /// 购买融资条目
    /// </summary>
    /// <param name="item"></param>
    public void BuyItem(ModelVersusSkill item)
    {
        // Only raises the item level; paying, the skill value update and saving are done by
        // RebornManager.
        item.AddLevel();
    }
    private ModelRebornBonus GetBonusItem(int id)
    {
        for (int i = 0; i < bonusItems.Count; i++)
        {
            // Matches by templateID; id 0, meaning no bonus in the slot, finds nothing and returns
            // null.
            if (bonusItems[i].templateID == id)
            {
                return bonusItems[i];
            }
        }
        return null;
    }
    public ModelRebornBonus GetBonusItem(ModelVersusSkill skillItem)
    {
        // The item's list position n selects the slot named curBonusId(n + 1), resolved by name
        // into ED_RebornData.
        int index = shopItems.IndexOf(skillItem);
        string bonusIdName = "curBonusId" + (index + 1);
        ED_RebornData bonusID = KMTools.StringToEnum<ED_RebornData>(bonusIdName);
        int id = GetData(bonusID);
        ModelRebornBonus skillBonus = GetBonusItem(id);
        return skillBonus;
    }
    public int GetBonusStep(ModelVersusSkill skillItem)
    {
        ModelRebornBonus skillBonus = GetBonusItem(skillItem);
        // A slot without a bonus has step 0.
        if (skillBonus == null)
        {
            return 0;
        }
        else
        {
            int index = shopItems.IndexOf(skillItem);
            string bonusStepName = "curBonusStep" + (index + 1);
            ED_RebornData bonusStep = KMTools.StringToEnum<ED_RebornData>(bonusStepName);
            int step = GetData(bonusStep);
            return step;
        }
    }
    public int GetBonusValue(ModelVersusSkill skillItem)
    {
        ModelRebornBonus skillBonus = GetBonusItem(skillItem);
        // Calls GetValue on the result of GetBonusItem without a null check.
        return skillBonus.GetValue(GetBonusStep(skillItem));
    }
    public static float Rare0
    {
        get { return  GlobalParms.GetFloat("rare_Reborn_bonus");}
    }
    public static float Rare1
    {
        get { return GlobalParms.GetFloat("rare_Reborn_bonus1"); }
    }
    public static float Rare2
    {
        get { return GlobalParms.GetFloat("rare_Reborn_bonus2"); }
    }
    public static float Rare3
    {
        get { return GlobalParms.GetFloat("rare_Reborn_bonus3"); }
    }



    public void RefreshBonusSkill(ModelVersusSkill skillItem)
    {
        int bonusId = 0;
        int bonusStep = 0;

        int index = shopItems.IndexOf(skillItem);
        string bonusIdName = "curBonusId" + (index + 1);
        ED_RebornData bonusid = KMTools.StringToEnum<ED_RebornData>(bonusIdName);
        int num = GetData(ED_RebornData.BuyItemCount);
        // BuyItemCount is incremented before this call in RebornManager.BuyItem, so the 10th, 20th
        // and later purchases take template id 2 instead of a random roll.
        bool special = (num > 9 && num % 10 == 0);     //每10次购买融资条目，得到资质
        if (special)
        {
            bonusId = 2;
        }
        else
        {
            // Only bonuses whose isRefresh column is nonzero take part in the random pick, and
            // each of them is equally likely.
            List<ModelRebornBonus> rs = new List<ModelRebornBonus>();
            for (int i = 0; i < bonusItems.Count; i++)
            {
                if (bonusItems[i].IsRefresh)
                {
                    rs.Add(bonusItems[i]);
                }
            }
            ModelRebornBonus skillBonus = rs[UnityEngine.Random.Range(0, rs.Count)];
            bonusId = skillBonus.templateID;
        }

        // Every newly rolled bonus starts at step 1, which replaces whatever step the slot had.
        bonusStep = 1;
        string bonusStepName = "curBonusStep" + (index + 1);
        ED_RebornData bonusStepID = KMTools.StringToEnum<ED_RebornData>(bonusStepName);
        SetData(bonusStepID, bonusStep);
        SetData(bonusid, bonusId);
    }
    /// <summary>
    /// 没有奖励时随机一个，已有奖励时增加步长
    /// </summary>
    /// <param name="skillItem"></param>
    public void ReplaceBonus(ModelVersusSkill skillItem)
    {
        int index = shopItems.IndexOf(skillItem);
        string bonusIdName = "curBonusId" + (index + 1);
        ED_RebornData bonusID = KMTools.StringToEnum<ED_RebornData>(bonusIdName);
        string bonusStepName = "curBonusStep" + (index + 1);
        ED_RebornData bonusStep = KMTools.StringToEnum<ED_RebornData>(bonusStepName);
        int id = GetData(bonusID);
        // Id 0 means the slot has no bonus yet.
        if (id == 0)
        {
            //随机一个
            ModelRebornBonus skillBonus = bonusItems[UnityEngine.Random.Range(0, bonusItems.Count)];
            id = skillBonus.templateID;
            //赋值步长
            int step = KMTools.Odds(new float[] { Rare1, Rare2 }) + 1;
            SetData(bonusStep, step);
            SetData(bonusID, id);
        }
        else
        {
            //增加步长
            int step = GetData(bonusStep);
            step++;
            SetData(bonusStep, step);
        }
    }
    public bool IsMaxBonus(ModelVersusSkill skillItem)
    {
        int step = GetBonusStep(skillItem);

        return step >= 3;
    }
    /// <summary>
    /// 融资加成
    /// </summary>
    /// <returns></returns>
    public static float RebornCoinFactor()
    {
        // A fraction such as 0.2 for +20%; callers scale coin values by 1 plus this.
        return BuffModelManager.GetValue(BuffType.重生币获取量);
    }


}
