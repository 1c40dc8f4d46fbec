/*
 * Tracks the player's three mission slots: it wires each slot to the game event that advances it,
 * saves progress per slot and pays out rewards. When the Mission system reports open, three
 * MissionItem objects are created and loaded for slots 0 to 2, and LoginEvent and LogoutEvent
 * attach or detach an item's handler according to its mType. On completion, SetFinished calls
 * TakeReward, which works out the diamond reward and starts a coroutine. That coroutine waits out
 * any dancer flow, reuses the same item for a new mission and queues the award popup. Separately,
 * a timer turns on the shared CanGetBox flag once the recorded box time passes, and TakeBox clears
 * the star counters and opens a fixed drop box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenveRix;
using UnityEngine;

/// <summary>
/// 任务管理器
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
    /// <summary>
    /// 所有任务
    /// </summary>
    public List<MissionItem> missions = new List<MissionItem>();

    /// <summary>
    /// Items whose reward coroutine is still running. TakeReward checks this list, so a second
    /// completion of the same item before its replacement arrives is ignored.
    /// </summary>
    [SerializeField] private List<MissionItem> curFinishedItem = new List<MissionItem>();

    protected override void Init()
    {
        // Listens for system value changes so the missions can be created when the Mission system
        // opens later.
        LocalInt<GameSystemData, ED_GameSystem>.eventOnValue += OnOpen;
        // OnOpen ignores both of its arguments, so this direct call just checks whether the
        // Mission system is already open at start.
        OnOpen(ED_GameSystem.Angel, 0);
    }

    void OnDestroy()
    {
        // Static events hold delegates to these handlers, so each one must be removed here before
        // the manager goes away.
        LocalInt<GameSystemData, ED_GameSystem>.eventOnValue -= OnOpen;
        // LogoutEvent skips empty slots (id 0), so every slot can be passed.
        for (int i = 0; i < missions.Count; i++)
        {
            LogoutEvent(missions[i]);
        }

        // Pairs with the subscription made in Start.
        TimeManager.eventOnTimming -= CountTime;
    }

    /// <summary>
    /// Runs on every system value change until the Mission system is open. After that it
    /// unsubscribes, so a later change cannot create a second set of three items.
    /// </summary>
    private void OnOpen(ED_GameSystem e, int v)
    {
        if (LocalInt<GameSystemData, ED_GameSystem>.instance.IsOpen(ED_GameSystem.Mission))
        {
            LocalInt<GameSystemData, ED_GameSystem>.eventOnValue -= OnOpen;
            //关联阶段性任务事件
            for (int i = 0; i < 3; i++)
            {
                // The item is added to missions before Load runs. SaveData and SetCount find a
                // slot with missions.IndexOf, so any such call made during loading gets index i
                // instead of -1.
                MissionItem newItem = new MissionItem();
                missions.Add(newItem);
                newItem.Load(i);
            }
        }
    }

    //参考MissionType的注释，挨个登入事件
    public void LoginEvent(MissionItem item)
    {
        // Id 0 marks an empty slot (SaveData stores it as a null mission), so nothing is
        // subscribed for it.
        if (item.id == 0)
        {
            return;
        }

        // Each mission type maps to one event and one item handler. Types not listed reach default
        // and get no subscription.
        MissionType tp = item.mType;
        if (Application.isEditor)
        {
            Debug.Log("注册了任务 " + tp + " ---- " + item.strDesc + " 当前游戏时间 " + Time.time);
        }

        switch (tp)
        {
            // Both step types share OnStepFinish on the same enemy-death event; the item's own
            // type decides how a step is counted.
            case MissionType.FinishStepByReward:
            case MissionType.FinishStepByLevel:
                EnemyManager.eventOnCurEnemyDead += item.OnStepFinish;
                break;
            case MissionType.AttackByPlayer:
                BattleManager.eventOnNormal += item.OnAttackCount;
                break;
            case MissionType.AttackByQTE:
                BattleManager.eventOnQTE += item.OnAttackCount;
                break;
            case MissionType.FinishLevel:
                BattleFlow.eventOnBossFlowFinished += item.OnFinishedBossLevel;
                break;
            case MissionType.UpgradeMercenaryCount:
                FloorManager.eventOnUpgrade += item.OnUpgradeMercenaryCount;
                break;
            case MissionType.CollectGold:
                HeroData.eventOnAddGold += item.OnCollectGold;
                break;
            case MissionType.FinishFloorCase:
                FloorCaseManager.eventOnFinishCase += item.OnFindexFloorCase;
                break;
            case MissionType.GetDiamondByAngel:
                AngelViewCtrl.eventGetDiamondByAngel += item.OnGetDiamond;
                break;
            case MissionType.SaveRebornCoin:
                RebornData.eventAddRebornCoin += item.OnSaveDiamondAdd;
                break;
            case MissionType.GetRecoinCoin:
                HeroData.eventOnAddRebornCoin += item.OnAddRebornCoin;
                break;
            case MissionType.UpgradePlayer:
                HeroData.eventOnAddLevel += item.OnAddPlayerLevel;
                break;
            case MissionType.UnlockFloor:
                FloorData.eventOnUnlock += item.OnUnlockFloor;
                break;
            case MissionType.UnlockFloorSkill:
                FloorData.eventOnFloorSkillUnlock += item.OnUnlockFloorSkill;
                break;
            case MissionType.GetRoleCount:
                RoleData.eventOnAddRole += item.OnRoleAdd;
                break;
            case MissionType.UpgradeRole:
                RoleManager.eventOnUpgrade += item.OnRoldLevelUp;
                break;
            case MissionType.RebornCount:
                RebornManager.eventOnReborn += item.OnReborn;
                break;
            case MissionType.FinishDanceLevel:
                BattleFlow.eventOnDancerFlowFinished += item.OnFinishDanceFlow;
                break;
            case MissionType.StartDanceLevel:
                BattleFlow.eventOnDancerFlowFinished += item.OnEnterDanceFlow;
                break;
            case MissionType.GetNewRole:
                RoleData.eventUnlockRole += item.OnGetNewRole;
                break;
            case MissionType.GetPvpStar:
                PVPPlayerManager.eventOnExp += item.OnGetPvpStar;
                break;
            case MissionType.FinishDanceLevelByDancerCount:
                PVPFinishManager.eventOnWinByLessRole += item.OnPvpFinishByCount;
                break;
            case MissionType.GetIncomeByWheel:
                WheelSkillManager.eventOnSkill += item.OnWheelIncome;
                break;
            case MissionType.OpenBoxById:
                // OpenBoxById and OpenBox listen to the same DropManager event with different
                // handlers.
                DropManager.eventOnOpenBox += item.OnOpenBoxById;
                break;
            case MissionType.OpenBox:
                DropManager.eventOnOpenBox += item.OnOpenBox;
                break;
            case MissionType.WinStreak:
                PVPFinishManager.eventOnWinStreak += item.OnWinStreak;
                break;
            case MissionType.WinDanceByAction:
                PVPPlayerManager.eventFinishedOnRightAction += item.OnWinByAction;
                break;
            case MissionType.PressPerfectCount:
                // PressPerfectCount here and PressGreatCount below both listen to
                // ComboManager.eventOnHit and differ only in the handler.
                ComboManager.eventOnHit += item.OnPressPerfectCount;
                break;
            case MissionType.Combo10Count:
                ComboManager.eventOnCombo += item.OnCombo10;
                break;
            case MissionType.FullClickForDance:
                PVPPlayerManager.eventFullCombo += item.OnFullCombo;
                break;
            case MissionType.UseRebornCount:
                LocalString<StatisticsData, E_Statistic>.eventOnValue += item.OnUseRebornCount;
                break;
            case MissionType.PressGreatCount:
                ComboManager.eventOnHit += item.OnPressGreat;
                break;
            case MissionType.GetPvpFlower:
                PVPPlayerManager.eventOnAddFlower += item.OnAddFlower;
                break;
            case MissionType.GetGemCount:
                AngelViewCtrl.eventGetDiamondByAngel += item.OnGetGemCountByAngel;
                break;
            default:
                break;
        }
    }

    //参考MissionType的注释，挨个登出事件
    public void LogoutEvent(MissionItem item)
    {
        // Mirrors LoginEvent case by case. Each -= must name the same event and the same method
        // used in LoginEvent, or nothing is removed and the handler stays attached.
        if (item.id == 0)
        {
            return;
        }

        // The type is read from the item now, so it must still be the type the item was registered
        // with when LoginEvent ran.
        MissionType tp = item.mType;
        if (Application.isEditor)
        {
            Debug.Log("登出了任务 " + tp + " ---- " + item.strDesc + " 当前游戏时间 " + Time.time);
        }

        switch (tp)
        {
            case MissionType.FinishStepByReward:
            case MissionType.FinishStepByLevel:
                EnemyManager.eventOnCurEnemyDead -= item.OnStepFinish;
                break;
            case MissionType.AttackByPlayer:
                BattleManager.eventOnNormal -= item.OnAttackCount;
                break;
            case MissionType.AttackByQTE:
                BattleManager.eventOnQTE -= item.OnAttackCount;
                break;
            case MissionType.FinishLevel:
                BattleFlow.eventOnBossFlowFinished -= item.OnFinishedBossLevel;
                break;
            case MissionType.UpgradeMercenaryCount:
                FloorManager.eventOnUpgrade -= item.OnUpgradeMercenaryCount;
                break;
            case MissionType.CollectGold:
                HeroData.eventOnAddGold -= item.OnCollectGold;
                break;
            case MissionType.FinishFloorCase:
                FloorCaseManager.eventOnFinishCase -= item.OnFindexFloorCase;
                break;
            case MissionType.GetDiamondByAngel:
                AngelViewCtrl.eventGetDiamondByAngel -= item.OnGetDiamond;
                break;
            case MissionType.SaveRebornCoin:
                RebornData.eventAddRebornCoin -= item.OnSaveDiamondAdd;
                break;
            case MissionType.GetRecoinCoin:
                HeroData.eventOnAddRebornCoin -= item.OnAddRebornCoin;
                break;
            case MissionType.UpgradePlayer:
                HeroData.eventOnAddLevel -= item.OnAddPlayerLevel;
                break;
            case MissionType.UnlockFloor:
                FloorData.eventOnUnlock -= item.OnUnlockFloor;
                break;
            case MissionType.UnlockFloorSkill:
                FloorData.eventOnFloorSkillUnlock -= item.OnUnlockFloorSkill;
                break;
            case MissionType.GetRoleCount:
                RoleData.eventOnAddRole -= item.OnRoleAdd;
                break;
            case MissionType.UpgradeRole:
                RoleManager.eventOnUpgrade -= item.OnRoldLevelUp;
                break;
            case MissionType.RebornCount:
                RebornManager.eventOnReborn -= item.OnReborn;
                break;
            case MissionType.FinishDanceLevel:
                BattleFlow.eventOnDancerFlowFinished -= item.OnFinishDanceFlow;
                break;
            case MissionType.StartDanceLevel:
                BattleFlow.eventOnDancerFlowFinished -= item.OnEnterDanceFlow;
                break;
            case MissionType.GetNewRole:
                RoleData.eventUnlockRole -= item.OnGetNewRole;
                break;
            case MissionType.GetPvpStar:
                PVPPlayerManager.eventOnExp -= item.OnGetPvpStar;
                break;
            case MissionType.FinishDanceLevelByDancerCount:
                PVPFinishManager.eventOnWinByLessRole -= item.OnPvpFinishByCount;
                break;
            case MissionType.GetIncomeByWheel:
                WheelSkillManager.eventOnSkill -= item.OnWheelIncome;
                break;
            case MissionType.OpenBoxById:
                DropManager.eventOnOpenBox -= item.OnOpenBoxById;
                break;
            case MissionType.OpenBox:
                DropManager.eventOnOpenBox -= item.OnOpenBox;
                break;
            case MissionType.WinStreak:
                PVPFinishManager.eventOnWinStreak -= item.OnWinStreak;
                break;
            case MissionType.WinDanceByAction:
                PVPPlayerManager.eventFinishedOnRightAction -= item.OnWinByAction;
                break;
            case MissionType.PressPerfectCount:
                ComboManager.eventOnHit -= item.OnPressPerfectCount;
                break;
            case MissionType.Combo10Count:
                ComboManager.eventOnCombo -= item.OnCombo10;
                break;
            case MissionType.FullClickForDance:
                PVPPlayerManager.eventFullCombo -= item.OnFullCombo;
                break;
            case MissionType.UseRebornCount:
                LocalString<StatisticsData, E_Statistic>.eventOnValue -= item.OnUseRebornCount;
                break;
            case MissionType.PressGreatCount:
                ComboManager.eventOnHit -= item.OnPressGreat;
                break;
            case MissionType.GetPvpFlower:
                PVPPlayerManager.eventOnAddFlower -= item.OnAddFlower;
                break;
            case MissionType.GetGemCount:
                AngelViewCtrl.eventGetDiamondByAngel -= item.OnGetGemCountByAngel;
                break;
            default:
                break;
        }
    }

    private void Start()
    {
        // Compares the stored box time with the current time once at start. If that time passed
        // while the game was closed, the box is available at once.
        DateTime nowTime = TimeManager.nowTime;
        DateTime mTime = TimeManager.GetDateTime(LocalString<MissionStrData, E_MissionStrData>.instance.StrRecordTime);
        LocalString<MissionStrData, E_MissionStrData>.instance.CanGetBox = nowTime >= mTime;
        // From here on, CountTime runs on every TimeManager tick.
        TimeManager.eventOnTimming += CountTime;
    }

    private void Update()
    {
    }

    private void CountTime(float f)
    {
        // Does the date comparison only while the box is not yet available. Once the flag is true,
        // each tick does nothing until TakeBox clears it.
        if (!LocalString<MissionStrData, E_MissionStrData>.instance.CanGetBox)
        {
            DateTime nowTime = TimeManager.nowTime;
            DateTime mTime = TimeManager.GetDateTime(LocalString<MissionStrData, E_MissionStrData>.instance.StrRecordTime);
            if (nowTime >= mTime)
            {
                // On the tick where the box becomes available, the MissionBoxHas red point is set
                // and saved as well.
                LocalString<MissionStrData, E_MissionStrData>.instance.CanGetBox = true;
                LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.MissionBoxHas, 1);
                LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
            }
        }
    }

    //保存 一个任务 数据
    public void SaveData(MissionItem item)
    {
        // The save slot is the item's position in missions, so the item must be in that list.
        int index = missions.IndexOf(item);
        if (item.id != 0)
        {
            // Writes the whole record for the slot: id, star, count, both random values and the
            // current value.
            LocalInt<MissionData, E_MissionData>.instance.SetMissionData(index, item.id, item.star, item.curCount, item.random01, item.random02, item.curValue);
        }
        else
        {
            // An empty item clears its slot instead of writing id 0.
            LocalInt<MissionData, E_MissionData>.instance.SetMissionToNull(index);
        }

        LocalInt<MissionData, E_MissionData>.instance.SaveData();
    }

    //保存 完成信息
    public void SetCount(MissionItem item)
    {
        int index = missions.IndexOf(item);
        if (item.id != 0)
        {
            // Only stores the count for the slot; no save call follows here, unlike SaveData.
            LocalInt<MissionData, E_MissionData>.instance.SetCount(index, item.curCount);
        }
    }

    //保存 完成信息
    public void SetBasicValue(MissionItem item)
    {
        int index = missions.IndexOf(item);
        if (item.id != 0)
        {
            // Stores item.curValue through the same per-slot SetCount entry that SetCount uses for
            // curCount.
            LocalInt<MissionData, E_MissionData>.instance.SetCount(index, item.curValue);
        }
    }

    //保存 任务信息 弹窗提示和展示
    public void SetFinished(MissionItem item)
    {
        // TakeReward runs first, so the star counter may already include this mission when
        // CanGetBox is read below.
        TakeReward(item);

        // This reads MissionData's CanGetBox, not the MissionStrData flag that TakeReward and
        // CountTime use.
        if (LocalInt<MissionData, E_MissionData>.instance.CanGetBox)
        {
            LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.MissionBoxGet, 1);
            LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
        }

        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.FinishedMission, 1);
        LocalString<StatisticsData, E_Statistic>.instance.SaveData();
    }

    //随机一个不重复的任务id
    public int GetRangeId()
    {
        //先根据已有的任务读表 决定排除项
        List<int> ignoreid = new List<int>();
        // Excludes the id of every occupied slot. GetNewMission calls this before Init, so the
        // mission being replaced is excluded too. Example: if the slots hold ids 12, 0 and 7, the
        // ignore list is [12, 7].
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].id != 0)
            {
                ignoreid.Add(missions[i].id);
            }
        }

        int newMissionid = StaticBountyMission.GetRangeId(ignoreid.ToArray());
        return newMissionid;
    }

    //获得一个新的任务
    public void GetNewMission(MissionItem item)
    {
        // A null item is ignored and nothing is saved.
        if (item == null)
        {
            return;
        }

        // Guide missions come first in a fixed order. Each one takes the next guide id, gets 1 as
        // the second Init argument and moves the guide index forward.
        if (LocalInt<MissionData, E_MissionData>.instance.IsGuideMission())
        {
            item.Init(LocalInt<MissionData, E_MissionData>.instance.GetGuideMissionId(), 1);
            LocalInt<MissionData, E_MissionData>.instance.AddData(E_MissionData.MissionGuideIndex, 1);
        }
        else
        {
            // After the guide missions, ids are chosen at random from those not already in a slot,
            // with 0 as the second Init argument.
            item.Init(GetRangeId(), 0);
        }

        // Saves the new mission into the same slot. This also calls MissionData's save, which
        // stores the guide index increment made above.
        SaveData(item);
    }

    //完成任务
    public void TakeReward(MissionItem item)
    {
        if (item.id != 0)
        {
            // Stops a second reward while the coroutine for this item is still waiting.
            if (curFinishedItem.Contains(item))
            {
                return;
            }

            // Starts true and becomes false only when a star is added. With a 10-diamond award, a
            // mission that adds a star pays 10; one that does not pays 5.
            bool canGetFull = true;
            // If the box flag is off, no star is added and the reward is halved.
            if (LocalString<MissionStrData, E_MissionStrData>.instance.CanGetBox)
            {
                if (item.modelData.IsPve)
                {
                    if (LocalInt<MissionData, E_MissionData>.instance.CanAddPveStep)
                    {
                        canGetFull = false;
                        // A PVE star is added only while CanAddPveStep allows it; otherwise the
                        // reward is halved and a log line is written.
                        LocalInt<MissionData, E_MissionData>.instance.AddData(E_MissionData.PVEStarCount, 1);
                    }
                    else
                    {
                        Debug.Log("PVE 的星星满了");
                    }
                }
                else
                {
                    if (LocalInt<MissionData, E_MissionData>.instance.CanAddPvpStep)
                    {
                        canGetFull = false;
                        // A PVP star works the same way, but a full PVP counter writes no log
                        // line.
                        LocalInt<MissionData, E_MissionData>.instance.AddData(E_MissionData.PVPStarCount, 1);
                    }
                }
            }

            BasicValue basic = item.GetAwardDiamond();
            if (canGetFull)
            {
                basic *= 0.5;
            }

            // The text and PVE flag are copied now because GetNewMission later reinitialises the
            // same item with the next mission.
            string desc = item.strDesc;
            bool isPVE = item.modelData.IsPve;
            StartCoroutine(WaitRefreshNewMission(item, desc, basic, isPVE));
        }
        else
        {
            Debug.Log("无法完成");
        }
    }

    IEnumerator WaitRefreshNewMission(MissionItem item, string desc, BasicValue bv, bool isPVE)
    {
        // Marking the item here is what the Contains check in TakeReward relies on.
        curFinishedItem.Add(item);
        // Waits one frame at a time while a dancer flow is running, so no replacement mission or
        // popup appears mid-flow.
        while (BattleFlow.IsDancerFlow())
        {
            yield return null;
        }

        curFinishedItem.Remove(item);

        // The finished item object is reused for its replacement, keeping the same list index and
        // therefore the same save slot.
        GetNewMission(item);

        // The copied old text and flag describe the finished mission; item.strDesc and
        // item.modelData.IsPve now describe its replacement.
        if (!UIMissionAwardCtrl.Show(item.star, desc, bv, isPVE, item.star, item.strDesc, item.modelData.IsPve))
        {
            UnityEngine.Debug.Log("任务奖励表示类不在");
            // If no award UI exists, the diamonds are added to the hero and saved directly, so the
            // reward is still paid.
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, bv);
            LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        }

        // Saves the star counter changes made in TakeReward.
        LocalInt<MissionData, E_MissionData>.instance.SaveData();
    }

    //领取宝箱奖励
    public ModelDropBox TakeBox()
    {
        //重置任务星星计数
        LocalInt<MissionData, E_MissionData>.instance.SetData(E_MissionData.PVEStarCount, 0);
        // Both star counters return to 0 for the next box cycle.
        LocalInt<MissionData, E_MissionData>.instance.SetData(E_MissionData.PVPStarCount, 0);

        // A new box time is recorded; CountTime compares against it once the flag below is false.
        LocalString<MissionStrData, E_MissionStrData>.instance.RefreshBoxTime();

        // Clearing the flag restarts the per-tick time check in CountTime.
        LocalString<MissionStrData, E_MissionStrData>.instance.CanGetBox = false;
        ModelDropBox dropBox = new ModelDropBox(170004, false);
        // The box id is fixed. The box is returned so the caller can show its contents.
        Singleton<DropManager>.instance.OpenBox(dropBox, false);

        LocalString<MissionStrData, E_MissionStrData>.instance.SaveData();
        LocalInt<MissionData, E_MissionData>.instance.SaveData();

        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.OpenDailyBox, 1);
        LocalString<StatisticsData, E_Statistic>.instance.SaveData();

        LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.MissionBoxGet, 0);
        // Clears the MissionBoxGet red point that SetFinished sets.
        LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
        return dropBox;
    }

    /// <summary>
    /// Editor menu entry that passes the box-time change on to MissionStrData.
    /// </summary>
    [ContextMenu("重置任务时间为昨天")]
    void TestSetTime()
    {
        LocalString<MissionStrData, E_MissionStrData>.instance.TestSetMissionStrTime();
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }


    [ContextMenu("完成所有任务")]
    void FinishAll()
    {
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].id != 0)
            {
                // Runs GMSetFinish on each occupied slot and skips empty ones.
                missions[i].GMSetFinish();
            }
        }
    }
}
