/*
 * Grants chest rewards and picks which chest a level awards. OpenBox, OpenStaticBox and
 * OpenVersusBox each add coins, diamonds, reborn coins and roles to the saved hero and role data,
 * then save them. Level chests use the tier tables bossBoxIds5 and bossBoxRare5, whose weights are
 * built in Init. OpenAwardByBossLevel stores the chosen chest in mDropBox or mShopBox and gives
 * UIBoxContentPanel callbacks that later grant it or reroll it. The free chest is gated by the
 * time stored in FreeTimeCount and the free_box_time setting.
 */
using ZenveRix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class DropManager : Singleton<DropManager>
{
    /// <summary>
    /// Cooldown of the free chest in minutes; FreeBoxManager reads it as well.
    /// </summary>
    public static int minutes
    {
        get { return GlobalParms.GetInt("free_box_time"); }
    }


    
    /// <summary>
    /// isDrop is passed through to listeners; OpenBox always sends false.
    /// </summary>
    public delegate void DelOnOpenBox(int boxId, bool isDrop);
    public static DelOnOpenBox eventOnOpenBox;
    public delegate void DelOnOpenFreeBox();
    public static DelOnOpenFreeBox eventOpenFreeBox;
    /// <summary>
    /// The chest awaiting the player's choice from the last OpenAwardByBossLevel; at most one of
    /// these two is set.
    /// </summary>
    ModelDropBox mDropBox;
    ModelShopBoxContent mShopBox;

    /// <summary>
    /// Order matters: each index matches bossBoxRare5, reroll tiers count from a given entry
    /// rightward, and the last id is treated as the final box.
    /// </summary>
    int[] bossBoxIds5 =
    {
        170001,170002,160001 ,160002
    };

    /// <summary>
    /// _5关的宝箱机率
    /// </summary>
    float[] bossBoxRare5;
    protected override void Init()
    {
        base.Init();
        //逻辑是这样的 RareNotChange钻石/新手玩家0%钻石宝箱，RareNormal钻石/老玩家30%钻石宝箱，shop01钻石/有充值记录的玩家 50%钻石宝箱
        bossBoxRare5 = new float[4];
        bossBoxRare5[0] = GlobalParms.GetFloat("rare_drop_notChange");
        bossBoxRare5[1] = GlobalParms.GetFloat("rare_drop_normal");
        bossBoxRare5[2] = GlobalParms.GetFloat("rare_drop_shop01");
        // The last tier gets whatever the three configured percentages leave of 100; for example,
        // 0, 30 and 50 leave 20. KMTools.Odds then picks an index with these weights.
        float left = 100;
        for (int i = 0; i < bossBoxRare5.Length - 1; i++)
        {
            left -= bossBoxRare5[i];
        }
        bossBoxRare5[3] = left;
    }

    void Start()
    {

    }
    /// <summary>
    /// 是否能免费打开
    /// </summary>
    /// <returns></returns>
    public bool CanOpenFreeBox()
    {
        // True only when strictly more than minutes have passed since the stored time.
        System.TimeSpan ts1 = TimeManager.GetDiffDataTime(LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.FreeTimeCount));
        if (ts1 > new System.TimeSpan(0, minutes, 0))
        {
            return true;
        }
        return false;
    }
    public ModelDropBox OpenFreeBox()
    {
        if (!CanOpenFreeBox())
        {
            ToastManager.Show("时间未到");
            return null;
        }

        ModelDropBox mflag = new ModelDropBox(170003, false);
        // During the guide step the chest's roles are replaced with one fixed role and no reroll
        // is offered.
        bool isNewHand = LocalInt<GuideData, ED_Guide>.instance.GetCurBaseStage() == ED_Guide.TakeShopFreeBox;
        if (isNewHand)//第一次点免费
        {
            Debug.Log("新手引导的免费宝箱 ");
            mflag.dropRoles.Clear();
            mflag.dropRoles.Add(LocalString<RoleData, ED_Role>.instance.GetRole(110014), 1);
            UIBoxContentPanel.instance.Refresh(mflag, false);

        }
        else
        {
            UIBoxContentPanel.instance.Refresh(mflag, false);
            // Outside the guide, the panel offers a reroll that runs EventOpenFreeBox.
            UIBoxContentPanel.instance.SetRollByFreeOrStep(null, EventOpenFreeBox);
        }
        // The chest is granted before the timer is reset and saved.
        OpenBox(mflag, false);
        LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.FreeTimeCount, TimeManager.GetCurTime().ToString());
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        if (eventOpenFreeBox != null)
        {
            eventOpenFreeBox();
        }


        return mflag;
    }
    private void EventOpenFreeBox()
    {
        // Builds and grants a fresh chest. FreeTimeCount is not touched, so the cooldown still
        // runs from the first opening.
        ModelDropBox mflag = new ModelDropBox(170003, false);
        OpenBox(mflag, false);
        UIBoxContentPanel.instance.Refresh(mflag, false);

        if (eventOpenFreeBox != null)
        {
            eventOpenFreeBox();
        }
        Analytics.CustomEvent("ad_reroll_free_reward");
    }
    private bool isShopBox(int id)
    {
        // Only 170001 and 170002 are built as ModelDropBox; every other id, including 170003,
        // counts as a shop box.
        if (id == 170001 || id == 170002)
            return false;
        return true;
    }
    /// <summary>
    /// 走关卡逻辑掉宝箱
    /// </summary>
    [ContextMenu("走关卡掉宝箱逻辑")]
    public void OpenAwardByBossLevel()
    {
        //关卡掉宝箱
        mDropBox = null;
        mShopBox = null;
        int levelNum = LevelData.GetLevelNum();
        int boxId = 170001;
        // Every fifth level from 5 on rolls a tier; other levels fall back to 170001.
        if (levelNum >= 5 && levelNum % 5 == 0)
        {
            //至少进入了第五关，并且在第五或第五的倍数关
            int odd = KMTools.Odds(bossBoxRare5);
            boxId = bossBoxIds5[odd];
            if (isShopBox(boxId))
            {
                mShopBox = StaticJson<StaticShopBoxContent>.Instance().GetModel(boxId);
            }
            else
            {
                mDropBox = new ModelDropBox(boxId, false);
            }

            bool isFinalBox = boxId == bossBoxIds5[bossBoxIds5.Length - 1];

            if (isShopBox(boxId))
            {
                // The final tier is granted here at once, and its panel gets false where the other
                // shop tiers pass true. No reroll is offered for it.
                if (isFinalBox)//保底的直接给
                {
                    ShopManager.instance.OpenShopBox(mShopBox);
                }
                UIBoxContentPanel.instance.Refresh(mShopBox, isFinalBox ? false : true);
            }
            else
            {
                UIBoxContentPanel.instance.Refresh(mDropBox, true);
            }
            if (!isFinalBox)//减保底不允许变更
            {
                // EventOnOpenBox grants the stored chest; RerollBoss5 replaces it with a roll from
                // the same or higher tiers.
                UIBoxContentPanel.instance.SetRollByLevel(EventOnOpenBox, RerollBoss5, mDropBox, mShopBox);
            }


        }
        else
        {
            mDropBox = new ModelDropBox(boxId, true);
            // Before five finished levels the chest is built but neither shown nor granted.
            if (LocalString<StatisticsData, E_Statistic>.instance.GetInt(E_Statistic.FinishedLevelCount) < 5)//还没通过5关
            {
                return;
            }
            // The chest is shown only when it rolled any roles.
            if (mDropBox.dropRoles.Count != 0)
            {
                UIBoxContentPanel.instance.Refresh(mDropBox, false);
                UIBoxContentPanel.instance.SetRollByLevel(EventOnOpenBox, RerollBossNormal, mDropBox, null);
            }

        }


    }
    private void EventOnOpenBox()
    {
        // Shop chests take priority; a drop chest from a level is granted with isLevelDrop true.
        if (mShopBox != null)
            ShopManager.instance.OpenShopBox(mShopBox, false);
        else if (mDropBox != null)
            OpenBox(mDropBox, true);
        else
            Debug.LogError("宝箱为空，但是回调了");
    }

    private void RerollBossNormal()
    {
        // Rolls the whole tier table with the base weights and grants the result at once.
        int odd = KMTools.Odds(bossBoxRare5);
        int boxId = bossBoxIds5[odd];
        if (isShopBox(boxId))
        {
            ModelShopBoxContent content = StaticJson<StaticShopBoxContent>.Instance().GetModel(boxId);
            ShopManager.instance.OpenShopBox(content, true);
            UIBoxContentPanel.instance.RefreshLevelRollBox(content);
        }
        else
        {
            ModelDropBox content = new ModelDropBox(boxId, false);
            OpenBox(content, true);
            UIBoxContentPanel.instance.RefreshLevelRollBox(content);
        }

    }
    /// <summary>
    /// Boss宝箱的重投
    /// </summary>
    private void RerollBoss5()
    {
        int boxId = 0;
        if (mDropBox != null)
        {
            boxId = mDropBox.templateID;
        }
        else if (mShopBox != null)
        {
            boxId = mShopBox.templateID;
        }
        else
        {
            Debug.LogError("非整5关也调用了此函数");
        }


        // Works on copies so the base tables stay unchanged.
        List<int> curIds = new List<int>(bossBoxIds5);
        List<float> curFloats = new List<float>(bossBoxRare5);
        //重置，让curIds留下的都是比boxId高的档次
        for (int i = 0; i < curIds.Count; )
        {
            if (boxId == curIds[0])//留下和高于这个档次的id
            {
                break;
            }
            else
            {
                curIds.RemoveAt(0);
                curFloats.RemoveAt(0);
            }

        }
        //至少2个档次以上才可以重投
        if (curFloats.Count <= 1)
        {
            Debug.LogError("已经没有更高的机率，但还是走了这个方法");
        }

        //算出已经是已知的机率
        float knownRandom = GlobalParms.GetFloat("rare_drop_adadd") / 100;
        float sum = 0;
        float dbSum = curFloats[0];

        for (int i = 1; i < curFloats.Count; i++)
        {
            dbSum += curFloats[i];
            //合计每个幅度放大之后的总和
            curFloats[i] = curFloats[i] * (1 + knownRandom);
            sum += curFloats[i];
        }
        //第0个位置为减少掉这些位置总和
        curFloats[0] = dbSum - sum;
        //还原的比例依据两个部分的sum求比率
        for (int i = 0; i < curFloats.Count; i++)
        {
            curFloats[i] = curFloats[i] / dbSum * 100;
        }

        // Grants the reroll immediately; the stored mDropBox or mShopBox is left as it was.
        boxId = curIds[KMTools.Odds(curFloats)];
        if (isShopBox(boxId))
        {
            ModelShopBoxContent content = StaticJson<StaticShopBoxContent>.Instance().GetModel(boxId);
            ShopManager.instance.OpenShopBox(content, true);
            UIBoxContentPanel.instance.RefreshLevelRollBox(content);
        }
        else
        {
            ModelDropBox content = new ModelDropBox(boxId, false);
            OpenBox(content, true);
            UIBoxContentPanel.instance.RefreshLevelRollBox(content);
        }
    }
    /// <summary>
    /// 在这里的前提是要把宝箱ID换成为奖励预留过的5关或整5关
    /// </summary>
    /// <param name="m"></param>
    public void OpenBox(ModelDropBox m, bool isLevelDrop)
    {

        // Level chests with an id up to 170002 skip their coin part; other chests, and any chest
        // opened outside a level drop, add it.
        if (m.templateID > 170002 || !isLevelDrop)//金币宝箱要干掉关卡掉下来的金币
        {
            if (m.coin > new BasicValue(0))
            {
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, m.coin);
            }
            Debug.Log(" 宝箱掉落的金币 " + m.coin);
        }
        if (m.diamond > new BasicValue(0))
        {
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, m.diamond);
        }
        // Reborn coins use the same factor scaling as DropCtrl.GetAward.
        if (m.rebornCoin > 0)
        {
            BasicValue value = new BasicValue(m.rebornCoin);
            float factor = RebornData.RebornCoinFactor();
            if (factor != 0)
                value *= (1 + factor);
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.NextRebornCoin, value);
        }
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();

        foreach (var item in m.dropRoles)
        {
            LocalString<RoleData, ED_Role>.instance.AddRoleCount(item.Key, item.Value);
        }
        // Raises eventOnOpenBox and counts the opening before the role data is saved.
        NotifyOpenBox(m.templateID, false);
        LocalString<RoleData, ED_Role>.instance.SaveData();

    }
    public void OpenStaticBox(ModelDropStaticBox m)
    {
        if (m.Coin > 0)
        {
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, m.Coin);
        }
        if (m.diamond > 0)
        {
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, m.diamond);
        }
        // Up to three fixed role slots, numbered 1 to 3, each added only when set.
        if (m.GetRole(1) != null)
        {
            LocalString<RoleData, ED_Role>.instance.AddRoleCount(m.GetRole(1), m.GetCount(1));
        }
        if (m.GetRole(2) != null)
        {
            LocalString<RoleData, ED_Role>.instance.AddRoleCount(m.GetRole(2), m.GetCount(2));
        }
        if (m.GetRole(3) != null)
        {
            LocalString<RoleData, ED_Role>.instance.AddRoleCount(m.GetRole(3), m.GetCount(3));
        }

        LocalString<RoleData, ED_Role>.instance.SaveData();
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
    }
    /// <summary>
    /// 周赛排名宝箱
    /// </summary>
    /// <param name="m"></param>
    public void OpenVersusBox(ModelVersusRank m)
    {
        // m.OpenBox runs before any reward is read from m.
        m.OpenBox();
        if (m.coin > new BasicValue(0))
        {
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, m.coin);
        }
        if (m.diamond > new BasicValue(0))
        {
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, m.diamond);
        }
        if (m.rebornCoin > new BasicValue(0))
        {
            BasicValue value = new BasicValue(m.rebornCoin);
            float factor = RebornData.RebornCoinFactor();
            if (factor != 0)
                value *= (1 + factor);
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.NextRebornCoin, value);
        }
        foreach (var item in m.dictRole)
        {
            LocalString<RoleData, ED_Role>.instance.AddRoleCount(item.Key, item.Value);
        }
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        LocalString<RoleData, ED_Role>.instance.SaveData();


    }
    public static void NotifyOpenBox(int id, bool isDrop)
    {
        if (eventOnOpenBox != null)
            eventOnOpenBox(id, isDrop);
        // The opening is counted even when nobody listens.
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.OpenBoxCount, 1);
    }

    /// <summary>
    /// Chest id used by the versus test in the context menu.
    /// </summary>
    [SerializeField]
    int testId;
    [ContextMenu("打开周赛宝箱")]
    public void TestOpenVersusBox()
    {

        ModelVersusRank ms = StaticJson<StaticVersusRank>.Instance().GetModelById(testId);
        if (ms == null)
        {
            Debug.Log("宝箱是空");
            return;
        }

        OpenVersusBox(ms);
        UIBoxContentPanel.instance.Refresh(ms);
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
        // Runs the level chest logic for the current level.
        OpenAwardByBossLevel();
    }
    [ContextMenu("打开免费宝箱")]
    private void TestOpenFreeBox()
    {
        // Grants a free chest without the cooldown check or a timer reset.
        ModelDropBox mflag = new ModelDropBox(170003, false);
        OpenBox(mflag, false);
        UIBoxContentPanel.instance.Refresh(mflag, false);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
        TestOpenVersusBox();
    }
}
