/*
 * Drives the PVP screen. Awake builds one role slot under each parent. Slots that the saved PVP
 * data marks as locked get a lock view and listen for floor-count events so they can unlock
 * themselves; the other slots are filled with their saved roles. The fight button checks team
 * size, online state, the match window and stamina. It then shows a waiting view, starts a
 * 4-second failure timer and asks AV_Manager for opponents, whose list comes back through
 * eventOnTargets into OnBtnFight. Long-pressing a slot stores its model and index through
 * SetCurrent, and the info, replace and remove buttons all act on that stored pair.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;
using LeanCloud;
using UnityEngine.Analytics;

/// <summary>
/// 控制PVP界面上的所有逻辑
/// </summary>
public class UIPvpPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and used by slots and the select-role panel to reach this panel, so only one
    /// panel should be alive at a time.
    /// </summary>
    public static UIPvpPanel instance = null;

    [Header("UIPvpRoleSlot")]
    public UIRoleItem prbSampleRole;       //添加role模板
    /// <summary>
    /// 装饰panel
    /// </summary>
    [SerializeField]
    UIRoleItem prbRolePanel;                 //职业角色 头部预设
    /// <summary>
    /// Awake creates one UIPvpRoleSlot under each entry, and the array position becomes the slot
    /// index passed to PVPData.
    /// </summary>
    [SerializeField]
    GameObject[] parentSlots;              //旁边全是Slot
    [SerializeField]
    UIPvpRoleSlot prbSlot;                 //slot预设
    [SerializeField]
    GameObject goButtonsByRole;                  //按住角色出现的按钮模块

    [SerializeField]
    UIPvpSelectRole prbSelectRole;               //职业角色 选择panel
    public UIRoleItem prbSelectItem;

    /// <summary>
    /// Set together with curIndex by SetCurrent; a null model means an empty slot was picked
    /// through UIPvpRoleSlot.BtnAdd.
    /// </summary>
    ModelRole curModel;

    [SerializeField, DisableEdit]
    int curIndex;
    /// <summary>
    /// When true, the info, replace and remove buttons go to UIPvpActionCtrl instead of the role
    /// windows; slots reset it to false before they call in.
    /// </summary>
    public bool isActionCard;//是否为应和卡

    [SerializeField]
    UIPVPAwardTipPanel prbAwardTip;          //奖励提示

    [SerializeField]
    UIPVPRankPanel prbRankPanel;             //排行榜

    [SerializeField]
    UIVersusLevelPanel prbLevelAward;        //段位奖励

    /// <summary>
    /// Its active state also marks a search in progress: OnBtnFight ignores results while it is
    /// hidden.
    /// </summary>
    [SerializeField]
    GameObject goWaitServer;          //等待服务器，正在开始舞会

    /// <summary>
    /// Set by the level event and consumed in Update, so the level-up tip waits until no dancer
    /// flow is running.
    /// </summary>
    bool needShowLevelUp;

    /// <summary>
    /// Filled in Awake in parentSlots order, so a list index equals its slot index.
    /// </summary>
    [SerializeField, DisableEdit]
    List<UIPvpRoleSlot> listSlot = new List<UIPvpRoleSlot>();
    /// <summary>
    /// Cleared at each fight attempt and set true once a target response arrives while the waiting
    /// view is shown.
    /// </summary>
    public static bool isFindEnemy;      //能成功寻找到对战

    public static DelOnClick eventGuideOnOpenRole;

    public static DelOnClick eventOnOpenReplace;

    void Awake()
    {
        instance = this;

        for (int i = 0; i < parentSlots.Length; i++)
        {
            var slot = KMTools.AddChild(parentSlots[i], prbSlot, true);
            slot.name = "Slot_" + (i + 1);
            slot.Init(i);
            // A locked slot keeps its index and stays subscribed to
            // FloorData.eventOnHighFloorCount until its EventOnUnlock finds it unlocked and
            // unsubscribes itself.
            if (!ZenveRix.LocalString<PVPData, ED_PvpData>.instance.IsUnlockRoleSlot(i))
            {
                slot.SetLock(ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetLockRoleDesc(i));
                slot.SetModelNotRefresh(i);
                //注册特殊事件 ，完成以后销毁
                FloorData.eventOnHighFloorCount += slot.EventOnUnlock;
            }
            else
            {
                var model = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetRole(i);
                slot.Refresh(model);
            }
            listSlot.Add(slot);
        }

        //卡牌卡应和组件
        if (prbSelectItem != null)
        {
            prbSelectItem.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Refresh() redraws each unlocked slot from the role it already holds rather than
        // rereading PVPData; EventOnRefresh is the method that rereads.
        for (int i = 0; i < listSlot.Count; i++)
        {
            if (ZenveRix.LocalString<PVPData, ED_PvpData>.instance.IsUnlockRoleSlot(i))
            {
                listSlot[i].Refresh();
            }
        }

        //开红点在UIMainMenu对应按钮上
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.PvpUnlockPos, 0);

        BGMCtrl.FadeIn("BGM_PvP");
    }

    void Start()
    {
        // Subscribed in Start and removed only in OnDestroy, so these callbacks still arrive while
        // the panel is disabled.
        AV_Manager.eventOnTargets += OnBtnFight;
        PVPPlayerManager.eventOnLevel += OnLevel;
    }

    void OnDestroy()
    {
        AV_Manager.eventOnTargets -= OnBtnFight;
        PVPPlayerManager.eventOnLevel -= OnLevel;
    }

    void OnLevel(int level)
    {
        needShowLevelUp = true;
    }

    void Update()
    {
        // For example, a level event during a dance battle keeps the flag set until the flow ends,
        // and the tip then shows once.
        if (needShowLevelUp && !BattleFlow.IsDancerFlow())
        {
            needShowLevelUp = false;
            //弹出升段成功提示
            UITipManager.instance.ShowPvpLevelUp();
        }
    }

    void OnDisable()
    {
        // Hides the long-press buttons so they don't come back at an old slot position when the
        // panel is shown again.
        BtnHideButtons();

        //关红点，和超级浮空塔引导相关
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.PvpUnlockPos, 0);
    }

    //尬舞按钮
    void OnBtnFight(List<AVObject> list)
    {
        // Target lists that arrive after FindFailed has hidden the waiting view, or when no search
        // was started, are dropped.
        if (goWaitServer.activeSelf)
        {
            isFindEnemy = true;
            goWaitServer.SetActive(false);
            // A random target is loaded and the pending failure timer is cancelled. With an empty
            // list GMLocalInit runs instead, and the FindFailed timer keeps running.
            if (list.Count > 0)
            {
                var t = list[Random.Range(0, list.Count)];
                Singleton<PVPTargetManaer>.instance.LoadTarget(t);
                CancelInvoke("FindFailed");
                Analytics.CustomEvent("battle_dance");
            }
            else
            {
                Singleton<PVPTargetManaer>.instance.GMLocalInit();
            }
        }
    }

    //尬舞按钮
    public void BtnFightDancer()
    {
        isFindEnemy = false;
        // The team needs at least 3 roles and 1 action set; for example, 2 roles with 5 action
        // sets still shows this dialog. The network and match-window checks come only after this
        // one.
        if (ZenveRix.LocalString<PVPData, ED_PvpData>.instance.curRoles.Count < 3 ||
            ZenveRix.LocalString<PVPData, ED_PvpData>.instance.curActions.Count < 1)
        {
            UITipManager.instance.ShowOneButton("尬舞告知", "上场人数不少于3人且动作不低于1套", "知道了");
        }
        else if (!PVPMatchManager.isOnLineTime)
        {
            ToastManager.Show("网络错误，请重试");
        }
        else if (!Singleton<PVPMatchManager>.instance.CanDanceBattle())
        {
            // The toast shows the value from GetTimeCount between the two text pieces, as the
            // number of seconds until the next match.
            string text = "当前比赛已经结束，请耐心等待结算，下场比赛即将在";
            text += Singleton<PVPMatchManager>.instance.GetTimeCount();
            text += "秒后开始";
            ToastManager.Show(text);
        }
        else
        {
            //可以战斗
            bool canDance = CheckStaByRoles();
            if (canDance)
            {
                FightDancer();
            }
            else
            {
                //弹出体力不足界面
                UITipManager.instance.ShowPvpNoSta(FightDanceAdCallBack);
            }
        }
    }

    void FightDanceAdCallBack()
    {
        Singleton<PVPRecoverManager>.instance.LookAd();
        // Stamina is checked again 0.1 s after LookAd rather than right away.
        Invoke("InvokeFightDanceAdCallBack", 0.1f);
    }

    void InvokeFightDanceAdCallBack()
    {
        bool canDance = CheckStaByRoles();
        if (canDance)
        {
            FightDancer();
        }
        else
        {
            ToastManager.Show("体能恢复等待时间减少了");
        }
        // Unlocked slots are redrawn so the stamina changes from the ad show.
        for (int i = 0; i < listSlot.Count; i++)
        {
            if (ZenveRix.LocalString<PVPData, ED_PvpData>.instance.IsUnlockRoleSlot(i))
            {
                listSlot[i].Refresh();
            }
        }
    }

    /// <summary>
    /// Returns false as soon as any current role has stamina exactly 0; an empty roster returns
    /// true.
    /// </summary>
    bool CheckStaByRoles()
    {
        var roles = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.curRoles;
        for (int i = 0; i < roles.Count; i++)
        {
            if (roles[i].stamina == 0)
            {
                return false;
            }
        }
        return true;
    }

    void FightDancer()
    {
        UIPVPFindEnemy.instance.Show();
        goWaitServer.SetActive(true);
        // The 4-second timeout is cancelled only by OnBtnFight receiving a non-empty target list.
        Invoke("FindFailed", 4);
        //获取自己的音乐数据
        Singleton<RhythmFlowCtrl>.instance.InitPvpMusic();

        //获取对手
        Singleton<AV_Manager>.instance.GetTarget();

        // Both combo managers are reset before each match so no count carries over from the
        // previous one.
        Singleton<ComboManager>.instance.ReInit();
        Singleton<PVPTargetComboManager>.instance.ReInit();
    }

    void FindFailed()
    {
        // The toast shows even if the waiting view was already closed.
        ToastManager.Show("抱歉，没有匹配到，请再试一次");
        if (goWaitServer.activeSelf)
        {
            goWaitServer.SetActive(false);
        }
    }

    //长按角色之后弹出按钮
    public void BtnDance(Transform t, ModelRole m, int index)
    {
        // The buttons are placed on the pressed slot, and the model and index are stored for the
        // buttons that follow.
        SetButtons(t);
        SetCurrent(m, index);
    }

    public void SetButtons(Transform t)
    {
        if (goButtonsByRole)
        {
            goButtonsByRole.SetActive(true);
            goButtonsByRole.transform.position = t.position;
        }
    }

    //打开舞者详情
    public void BtnOpenDanceInfo()
    {
        if (isActionCard)
        {
            UIPvpActionCtrl.instance.BtnInfo();
        }
        else
        {
            var window = UITopInfoCtrl.instance.ShowWindowByPrb(prbSelectItem);
            window.Show(curModel);
            window.HideWorkNUpgradeButton();
            window.HideUpgradeInfo();
        }
    }

    //在职业角色选择界面
    public void BtnOpenDanceInfo(ModelRole m)
    {
        var window = UITopInfoCtrl.instance.ShowWindowByPrb(prbSelectItem);
        window.Show(m);
        // For a role other than the slot's current one, the window offers the to-PVP button; for
        // the current role, the work and upgrade buttons are hidden.
        if (m != curModel)
        {
            window.SetToPvpButton();
        }
        else
        {
            window.HideWorkNUpgradeButton();
        }
        window.HideUpgradeInfo();

        // Guide hook; it fires only after the window is set up.
        if (eventGuideOnOpenRole != null)
        {
            eventGuideOnOpenRole();
        }
    }

    //打开奖励提示界面
    public void BtnOpenStageInfo()
    {
        var window = UITopInfoCtrl.instance.ShowWindowByPrb(prbAwardTip);
        window.gameObject.SetActive(true);
    }
    public void SetCurrent(ModelRole m, int index)
    {
        curModel = m;
        curIndex = index;
    }

    //选择新角色
    public void BtnReplaceDance()
    {
        if (isActionCard)
        {
            UIPvpActionCtrl.instance.BtnReplace();
        }
        else
        {
            var window = UITopInfoCtrl.instance.ShowWindowByPrb(prbSelectRole);
            window.Refresh(curModel);
        }

        if (eventOnOpenReplace != null)
        {
            eventOnOpenReplace();
        }
    }

    //在selectePanel里面点击 可以替换时
    public void BtnRoleToPvp(ModelRole m)
    {
        // Puts m into team position curIndex; passing null empties that position, which is how
        // BtnRemoveCur works. It then closes the top windows and rereads every slot.
        Singleton<PVPPlayerManager>.instance.ReplaceRole(m, curIndex);
        UITopInfoCtrl.instance.HideAll();
        EventOnRefresh();
    }

    public void BtnRemoveCur()
    {
        if (isActionCard)
        {
            UIPvpActionCtrl.instance.RemoveCur();
        }
        else
        {
            BtnRoleToPvp(null);
        }
    }

    public void BtnHideButtons()
    {
        if (goButtonsByRole)
        {
            goButtonsByRole.SetActive(false);
        }
    }

    //打开Rank界面
    public void BtnOpenRank()
    {
        var window = UITopInfoCtrl.instance.ShowWindowByPrb(prbRankPanel);
        window.gameObject.SetActive(true);
    }

    //打开等级奖励
    public void BtnOpenLevelAward()
    {
        var win = UITopInfoCtrl.instance.ShowWindowByPrb(prbLevelAward);
        win.gameObject.SetActive(true);
    }

    [SerializeField]
    UIVersusRankItem uiAwardItem;
    public void BtnShowAwardInfo()
    {
        uiAwardItem.gameObject.SetActive(true);
        uiAwardItem.Refresh(Singleton<PVPPlayerManager>.instance.modelRank);
    }

    public void BtnHideAwardInfo()
    {
        uiAwardItem.gameObject.SetActive(false);
    }
    public void EventOnRefresh()
    {
        // Unlike OnEnable, this rereads each role from PVPData; locked slots get SetLock with no
        // description.
        for (int i = 0; i < listSlot.Count; i++)
        {
            UIPvpRoleSlot slot = listSlot[i];
            if (!ZenveRix.LocalString<PVPData, ED_PvpData>.instance.IsUnlockRoleSlot(i))
            {
                slot.SetLock();
            }
            else
            {
                var model = ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetRole(i);
                slot.Refresh(model);
            }
        }
        BtnHideButtons();
    }


    //引导
    /// <summary>
    /// 获取第三个slot
    /// </summary>
    public UIPvpRoleSlot GuideSlot()
    {
        // Needs at least three slots in parentSlots.
        return listSlot[2];
    }

    /// <summary>
    /// 获取其中的卡片
    /// </summary>
    public UIPvpSelectRole GuideSelectRole()
    {
        return UITopInfoCtrl.instance.GetComByPrb(prbSelectRole);
    }

    public GameObject GuideToPvp()
    {
        return UITopInfoCtrl.instance.GetComByPrb(prbSelectItem).GuideToPvpButton().gameObject;
    }

    //分享
    public void BtnShare()
    {
        var ctrl = UITopInfoCtrl.instance.ShowShareCtrl();
        ctrl.Refresh(Singleton<PVPPlayerManager>.instance.modelRank);
    }

    //第一个slot播放相关
    public void PlayRoleCardAnim(int index)
    {
        // index must be a valid slot position.
        listSlot[index].PlayRoleCardAnim();
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }


    #region 惊喜舞团预留事件
    /// <summary>
    /// Parameterless callback type used by the guide hooks eventGuideOnOpenRole and
    /// eventOnOpenReplace.
    /// </summary>
    public delegate void DelOnClick();
    public GameObject goTrain1;
    public GameObject goTrain2;
    public GameObject goTrain3;
    public GameObject goTrain4;
    public GameObject goTrain5;
    #endregion
}
