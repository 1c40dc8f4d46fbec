/*
 * Shows the contents of a box, reward or single role. Each Refresh overload turns its source into
 * a role-to-count map and a currency-to-text map. The core Refresh then fills pooled role and
 * money rows, makes the panel visible and passes the same maps to pnlShowOne, which shows items
 * one at a time before the full list is opened with ShowContent. Buttons close, confirm, or reroll
 * after a rewarded ad. SetRollByLevel and SetRollByFreeOrStep install the ok and reroll callbacks
 * and choose which button set is shown. If the app quits while a level box is pending,
 * OnSaveByQuit grants it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 宝箱内容
/// </summary>
public class UIBoxContentPanel : MonoBehaviour {
    public delegate void DelOnState();
    /// <summary>
    /// Public and fired at most once per close, then cleared. eventOnReroll and eventOnOk are set
    /// only through the SetRoll methods and are not cleared on close.
    /// </summary>
    public DelOnState eventOnClose;
    private DelOnState eventOnReroll;
    private DelOnState eventOnOk;


    [SerializeField]
    GameObject goParent;
    [SerializeField]
    private UIBoxShowOne pnlShowOne;
    [SerializeField]
    private GameObject parentContent;
    [SerializeField]
    GameObject goRollFinish;
    [SerializeField]
    GameObject goRerollByFree_Step;
    [SerializeField]
    GameObject goRerollByLevel;


    #region prefab
    public UIRoleItem prbRoleItem;
    public UIMoneyItem prbMoneyItem;
    [SerializeField]
    private UIRoleActionItem prbActionItem;
    #endregion
    [SerializeField]
    private GameObject parent;
    private UIRoleActionItem actionItem;
    /// <summary>
    /// Row pools only grow. Rows beyond the current data are hidden, not destroyed.
    /// </summary>
    private List<UIRoleItem> roleItems = new List<UIRoleItem>();
    private List<UIMoneyItem> moneyItems = new List<UIMoneyItem>();
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened panel.
    /// </summary>
    public static UIBoxContentPanel instance;

    /// <summary>
    /// Icon of the last shown box, used to detect that a reroll produced a different box.
    /// </summary>
    private string preResName;

    [SerializeField]
    GameObject goFsmChange;
    /// <summary>
    /// Pending boxes set by SetRollByLevel and cleared in EventClose. While either is set, quitting
    /// the app grants it.
    /// </summary>
    private ModelDropBox curDropBox;
    private ModelShopBoxContent curShopBox;

    private void Awake() {
        instance = this;
        // The panel starts hidden, while goParent is switched on.
        gameObject.SetActive(false);
        goParent.SetActive(true);
    }

    private void Start() {
        // Subscribed in Start and removed in OnDestroy, so the quit handler does not outlive the
        // panel.
        BattleManager.eventOnSaveByQuitApp += OnSaveByQuit;
    }

    private void OnDestroy() {
        BattleManager.eventOnSaveByQuitApp -= OnSaveByQuit;
    }

    private void OnEnable() {

    }

    private void OnDisable() {
        // Hides the list on disable, so the next opening starts in the one-at-a-time view.
        parentContent.SetActive(false);
    }

    public void SetIcon(string resname, string fxName) {
        pnlShowOne.SetIconAndFx(resname, fxName);
    }

    void SetIcon(string resname) {
        pnlShowOne.SetIcon(resname);
    }

    public void SetIconNull()
    {
        pnlShowOne.SetIconNull();
    }

    public void ShowContent() {
        parentContent.SetActive(true);
        pnlShowOne.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开宝箱
    /// </summary>
    /// <param name="v">宝箱</param>
    /// <param name="isShowByNoGet">关闭时并向数据层添加对应的信息</param>
    public void Refresh(ModelDropBox v, bool isShowByNoGet = false) {
        preResName = v.ResName;
        SetIcon(v.ResName, v.FxNmae);
        Dictionary<SpriteRes.ResType, string> dictMoney = new Dictionary<SpriteRes.ResType, string>();
        // Only positive amounts get a money row.
        if (v.coin > 0)
            dictMoney.Add(SpriteRes.ResType.Gold, v.coin.ToString());
        if (v.diamond > 0)
            dictMoney.Add(SpriteRes.ResType.Gem, v.diamond.ToString());
        if (v.rebornCoin > 0)
            dictMoney.Add(SpriteRes.ResType.Reborn, v.rebornCoin.ToString());

        Refresh(v.dropRoles, dictMoney, isShowByNoGet);
    }

    public void RefreshLevelRollBox(ModelDropBox v) {
        string oriIconName = preResName;
        // A new box sets the wait flag, refreshes, then puts the old icon back and enables
        // goFsmChange. The new icon appears only when PMChangeToNewIcon shows preResName, which
        // Refresh has already updated.
        bool isChange = preResName != v.ResName;
        if(isChange) {
            pnlShowOne.isWaitForInternal = true;
            Debug.Log("roll 到了新的宝箱 ");
        }

        // preOpenCoin is added before Refresh, so the displayed amount includes it.
        v.AddToCoin(ModelDropBox.preOpenCoin);//物品向上调整倍率
        Refresh(v);

        if(isChange) {
            SetIcon(oriIconName);
            goFsmChange.SetActive(true);
        }
    }


    public void RefreshLevelRollBox(ModelShopBoxContent v) {
        string oriIconName = preResName;
        bool isChange = preResName != v.ResName;
        if(isChange) {
            pnlShowOne.isWaitForInternal = true;
            Debug.Log("roll 到了新的宝箱 ");
        }

        v.AddToCoin(ModelDropBox.preOpenCoin);//物品向上调整倍率
        // Calls Refresh without isShowByNoGet, so it shows the contents ShopManager last rolled
        // rather than rolling again.
        Refresh(v);

        if(isChange) {
            SetIcon(oriIconName);
            goFsmChange.SetActive(true);
        }
    }

    public void PMChangeToNewIcon() {
        SetIcon(preResName);
        ZenveRix.SoundManager.PlaySound("Box_Appear", transform.position);
    }

    /// <summary>
    /// Clears the wait flag and hides goFsmChange.
    /// </summary>
    public void PMSetFinish() {
        pnlShowOne.isWaitForInternal = false;
        goFsmChange.SetActive(false);
    }



    public void Refresh(ModelShopBoxContent v, bool isShowByNoGet = false) {
        preResName = v.ResName;
        SetIcon(v.ResName, v.FxNmae);

        Dictionary<SpriteRes.ResType, string> dictMoney = new Dictionary<SpriteRes.ResType, string>();
        // With isShowByNoGet, ShopManager rolls fresh contents first. Otherwise the panel shows
        // whatever ShopManager already holds.
        if(isShowByNoGet) {
            Singleton<ShopManager>.instance.OpenShopBoxButDontTake(v);
        }
        if(Singleton<ShopManager>.instance.gold>(BasicValue)0)
            dictMoney.Add(SpriteRes.ResType.Gold, Singleton<ShopManager>.instance.gold.ToString());
        if(Singleton<ShopManager>.instance.diamond>(BasicValue)0)
            dictMoney.Add(SpriteRes.ResType.Gem, Singleton<ShopManager>.instance.diamond.ToString());

        Refresh(Singleton<ShopManager>.instance.dictOpenBox, dictMoney, isShowByNoGet);
    }


    public void Refresh(ModelVersusRank v) {
        SetIcon(v.BoxResName, v.FxNmae);

        Dictionary<SpriteRes.ResType, string> dictMoney = new Dictionary<SpriteRes.ResType, string>();
        if (v.coin > 0)
            dictMoney.Add(SpriteRes.ResType.Gold, v.coin.ToString());
        if (v.diamond > 0)
            dictMoney.Add(SpriteRes.ResType.Gem, v.diamond.ToString());
        if (v.rebornCoin > 0)
            dictMoney.Add(SpriteRes.ResType.Reborn, v.rebornCoin.ToString());

        Refresh(v.dictRole, dictMoney);
    }

    /// <summary>
    /// 广告的宝箱预留接口
    /// </summary>
    /// <param name="m"></param>
    public void Refresh(ModelDropStaticBox m)
    {

        Dictionary<SpriteRes.ResType, string> dictMoney = new Dictionary<SpriteRes.ResType, string>();
        if (m.Coin > 0)
            dictMoney.Add(SpriteRes.ResType.Gold, m.Coin.ToString());
        if (m.diamond > 0)
            dictMoney.Add(SpriteRes.ResType.Gem, m.diamond.ToString());

        Dictionary<ModelRole, int> dictRole = new Dictionary<ModelRole, int>();
        // Checks slots 1 to 3. Dictionary.Add throws if two slots return the same role.
        if (m.GetRole(1) != null)
            dictRole.Add(m.GetRole(1), m.GetCount(1));
        if (m.GetRole(2) != null)
            dictRole.Add(m.GetRole(2), m.GetCount(2));
        if (m.GetRole(3) != null)
            dictRole.Add(m.GetRole(3), m.GetCount(3));

        Refresh(dictRole, dictMoney);
        ShowContent();
    }


    public void Refresh(ModelRole mRole, int num) {
        Dictionary<ModelRole, int> dictRole = new Dictionary<ModelRole, int>();
        dictRole.Add(mRole, num);
        // Passes no money map, so every money row is hidden.
        Refresh(dictRole);
        ShowContent();
    }

    /// <summary>
    /// Role
    /// </summary>
    /// <param name="dictRole"></param>
    /// <param name="dictMoney"></param>
    public void Refresh(Dictionary<ModelRole, int> dictRole, Dictionary<SpriteRes.ResType, string> dictMoney = null, bool showByNoGet = false) {
        // Resets the buttons to the finished state and shows the single-item view; the list stays
        // hidden until ShowContent.
        goRollFinish.SetActive(true);
        goRerollByFree_Step.SetActive(false);
        goRerollByLevel.SetActive(false);
        this.gameObject.SetActive(true);
        pnlShowOne.gameObject.SetActive(true);
        parentContent.gameObject.SetActive(false);
        if (actionItem)
        { actionItem.gameObject.SetActive(false); }

        int maxCount = 0;
        //有钱
        if (dictMoney == null) {
            if (moneyItems.Count > 0)
                for (int i = 0; i < moneyItems.Count; ++i)
                    moneyItems[i].gameObject.SetActive(false);
        }
        else {
            // Loops over the larger of needed and pooled rows so that extra rows are hidden. With
            // 2 entries and 3 pooled rows, rows 0–1 show and row 2 hides; with 4 entries and 3
            // pooled rows, one row is created.
            maxCount = Mathf.Max(dictMoney.Count, moneyItems.Count);
            List<SpriteRes.ResType> resTypeList = new List<SpriteRes.ResType>();
            foreach (SpriteRes.ResType resType in dictMoney.Keys) {
                resTypeList.Add(resType);
            }

            for (int i = 0; i < maxCount; ++i) {
                UIMoneyItem uiMoney = GetMoneyItem(i);
                if (i < dictMoney.Count) {
                    uiMoney.gameObject.SetActive(true);
                    uiMoney.Refresh(resTypeList[i], dictMoney[resTypeList[i]]);
                    // Moves money rows to the first sibling positions under parent, which the role
                    // rows share.
                    uiMoney.transform.SetSiblingIndex(i);
                }
                else {
                    uiMoney.gameObject.SetActive(false);
                }
            }
        }
        //有角色
        maxCount = Mathf.Max(dictRole.Count, roleItems.Count);
        List<ModelRole> roleList = new List<ModelRole>();
        foreach (ModelRole mRole in dictRole.Keys) {
            roleList.Add(mRole);
        }
        //roles
        for (int i = 0; i < maxCount; ++i) {
            UIRoleItem uiItem = GetRoleItem(i);
            if (i < dictRole.Count) {
                uiItem.gameObject.SetActive(true);
                // Not-yet-taken boxes use ForceShow plus RefreshNewRoleByBox instead of Show, and
                // pass the flag on to SetTakeCount.
                if (showByNoGet) {
                    uiItem.ForceShow(roleList[i]);
                    uiItem.RefreshNewRoleByBox();
                }
                else
                    uiItem.Show(roleList[i]);
                uiItem.SetTakeCount(dictRole[roleList[i]], showByNoGet);
            }
            else {
                uiItem.gameObject.SetActive(false);
            }
        }

        // The single-item view receives the same maps the list was built from.
        pnlShowOne.Refresh(dictRole, dictMoney, showByNoGet);

    }

    public void Refresh(ModelRoleDance m)
    {
        goRollFinish.SetActive(true);
        goRerollByFree_Step.SetActive(false);
        goRerollByLevel.SetActive(false);

        // The action row is created once, on first use, and then reused.
        if (actionItem == null)
        {
            actionItem = KMTools.AddChild(parent, prbActionItem);
        }

        for (int i = 0; i < moneyItems.Count; ++i)
            moneyItems[i].gameObject.SetActive(false);
        for (int i = 0; i < roleItems.Count; ++i)
            roleItems[i].gameObject.SetActive(false);

        actionItem.Refresh(m);
        actionItem.gameObject.SetActive(true);
        // ShowContent opens the list and hides the single-item view directly, unlike the other
        // Refresh overloads.
        ShowContent();

    }



    #region PrivateMethod
    /// <summary>
    /// Adds one row and calls itself again until index exists. Index 4 with 3 pooled rows adds two
    /// rows.
    /// </summary>
    UIRoleItem GetRoleItem(int index) {
        if (index < roleItems.Count)
            return roleItems[index];
        UIRoleItem roleItem = KMTools.AddChild(parent, prbRoleItem);
        roleItems.Add(roleItem);
        return GetRoleItem(index);
    }

    UIMoneyItem GetMoneyItem(int index) {
        if (index < moneyItems.Count)
            return moneyItems[index];
        UIMoneyItem moneyRoleItem = KMTools.AddChild(parent, prbMoneyItem);
        moneyItems.Add(moneyRoleItem);
        return GetMoneyItem(index);
    }

    /// <summary>
    /// Clears the pending boxes, so quitting after a close grants nothing.
    /// </summary>
    private void EventClose()
    {
        if (eventOnClose!=null){
            eventOnClose();
            eventOnClose=null;
        }
        curDropBox = null;
        curShopBox = null;
    }
    #endregion


    #region Event
    public void BtnShowContent() {
        // While the single-item view is active, a false result from ShowNext stops here and keeps
        // the list hidden.
        if (pnlShowOne.gameObject.activeSelf) {
            if (pnlShowOne.ShowNext() == false)
                return;
        }

        if (!parentContent.activeSelf) {
            ShowContent();
        }
    }

    public void BtnClose()
    {
        BtnSound.PlayBtnClick();
        gameObject.SetActive(false);
        EventClose();
    }

    /// <summary>
    /// Runs the ok callback before hiding and closing.
    /// </summary>
    public void BtnOk()
    {
        BtnSound.PlayBtnClick();
        if (eventOnOk != null)
            eventOnOk();
        gameObject.SetActive(false);
        EventClose();
    }

    public void BtnRollByLevel()
    {
        BtnSound.PlayBtnClick();
        // The reroll runs only from the ad callback; the level path also logs an analytics event.
        Singleton<AdsDataManager>.instance.ShowAwardAd(EventLevelCB);
        
    }

    public void BtnRollByFreeOrStep()
    {
        BtnSound.PlayBtnClick();
        Singleton<AdsDataManager>.instance.ShowAwardAd(EventCallBack);
    }

    private void EventLevelCB()
    {
        EventCallBack();
        UnityEngine.Analytics.Analytics.CustomEvent("ad_reroll_level_reward");
    }

    private void EventCallBack()
    {
        if (eventOnReroll != null)
            eventOnReroll();
    }

    void OnSaveByQuit()
    {
        // The drop box takes precedence. A shop box is granted through OpenShopBox with isInit
        // true.
        if(curDropBox!=null) {
            Singleton<DropManager>.instance.OpenBox(curDropBox,true);
            Debug.Log("退出应用前的信封保存！");
        }else if(curShopBox!=null) {
            Singleton<ShopManager>.instance.OpenShopBox(curShopBox, true);
            Debug.Log("退出应用前的信封保存！");
        }
    }
    #endregion

    #region 设置onAction 行为分支
    /// <summary>
    /// onOK只有关闭功能 但必须有 roll 宝箱
    /// </summary>
    /// <param name="onOk"></param>
    /// <param name="onRoll"></param>
    public void SetRollByLevel(DelOnState onOk,DelOnState onRoll,ModelDropBox mdb, ModelShopBoxContent msb) {
        // Either box may be null; only a non-null box is granted on quit.
        eventOnOk = onOk;
        eventOnReroll = onRoll;
        curDropBox = mdb;
        curShopBox = msb;
        goRollFinish.SetActive(false);
        goRerollByFree_Step.SetActive(false);
        goRerollByLevel.SetActive(true);
    }

    public void SetRollByFreeOrStep(DelOnState onOk, DelOnState onRoll) {
        // Does not touch the pending boxes.
        eventOnOk = onOk;
        eventOnReroll = onRoll;
        goRollFinish.SetActive(false);
        goRerollByFree_Step.SetActive(true);
        goRerollByLevel.SetActive(false);
    }
    #endregion


    #region Debug

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion


}
