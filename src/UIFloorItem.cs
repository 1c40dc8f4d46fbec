/*
 * Displays one floor model's stats, costs and upgrade buttons, and routes its button presses to
 * managers and popup windows. Refresh(ModelFloor) binds the model through the model property,
 * which moves the eventOnRefresh subscription when isListener is set, then fills whichever
 * optional fields are assigned. While enabled, CheckUnlockOrUpgrade polls every 0.3 seconds to
 * recolor buttons by affordability. A double click on upgrade within 0.5 seconds reveals the 10
 * and 100 buttons for two seconds, a timer every further click resets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIFloorItem : MonoBehaviour

{
    
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtDesc;
    [SerializeField]
    Text txtLevel;
    [SerializeField]
    Text txtDamage;
    [SerializeField]
    Text txtSpeed;
    [SerializeField]
    Image imgIcon;
    [SerializeField]
    Text txtDamageForSpeed;
    [SerializeField]
    Text txtFloorNumber;

    [SerializeField]
    Text txtUnlockCost;
    [SerializeField]
    Button btnUnlockSkill;
    [SerializeField]
    Text txtUnlockSkill;

    [SerializeField]
    Button btnUpgrade;
    [SerializeField]
    Button btnUpgrade10;
    [SerializeField]
    Button btnUpgrade100;
    [SerializeField]
    Text txtUpgradeCost;
    [SerializeField]
    Text txtUpgradeAddDps;
    [SerializeField]
    Text txtUpgradeCost10;
    [SerializeField]
    Text txtUpgradeAddDps10;
    [SerializeField]
    Text txtUpgradeCost100;
    [SerializeField]
    Text txtUpgradeAddDps100;

    [SerializeField]
    UIFloorSkillList uiSkills;

    [SerializeField]
    UIRoleItem uiRole;
    [SerializeField]
    UIRoleItem uiRoleWindow;

    /// <summary>
    /// Time.time of the last click counted toward a double click; left untouched while the extra
    /// buttons are shown.
    /// </summary>
    [SerializeField, ZenveRix.DisableEdit]
    float lastClickTime;
    [SerializeField, ZenveRix.DisableEdit]
    bool isShowLvUp;
    /// <summary>
    /// Seconds left before the 10 and 100 buttons hide again, counted down by HideOtherTwoButtons.
    /// </summary>
    [SerializeField, ZenveRix.DisableEdit]
    float waitTimeHideLvUp;

    /// <summary>
    /// When set, the bound model's eventOnRefresh calls Refresh, so the item redraws itself
    /// whenever the model reports a change.
    /// </summary>
    [SerializeField]
    bool isListener;

    #region 新用來開啟選項視窗
    [SerializeField]
    UIFloorList uiFloorList;
    #endregion

    [SerializeField]
    UIRoleList prbRoleListPanel;
    [SerializeField]
    UIRoleNFloorPanel prbRoleNFloor;

    ModelFloor mModel;
    ModelFloor model
    {
        get { return mModel; }
        set
        {
            // Assigning the current model again does nothing, which keeps Refresh from being
            // subscribed twice; a null value only unsubscribes the old model.
            if (mModel != value)
            {
                if (isListener)
                {
                    if(mModel != null)
                    {
                        mModel.eventOnRefresh -= Refresh;
                    }

                    if (value != null)
                    {
                        value.eventOnRefresh += Refresh;
                    }
                }

                mModel = value;
            }
        }
    }

    // Use this for initialization
    void Start ()
    {
	}

    void OnDestroy()
    {
        // Unhooking here keeps the model from calling Refresh on a destroyed item.
        if (isListener && model != null)
        {
            model.eventOnRefresh -= Refresh;
        }
    }

    void OnEnable()
    {
        SetUpgradeActive(false);
        isShowLvUp = false;

        // The first check runs after 0.3 seconds and then every 0.3 seconds, so button colors
        // follow gold changes without a full refresh.
        InvokeRepeating("CheckUnlockOrUpgrade", 0.3f, 0.3f);
    }

    void OnDisable()
    {
        // This halts HideOtherTwoButtons mid-countdown; OnEnable then resets isShowLvUp and hides
        // the buttons, so the state matches again.
        StopAllCoroutines();

        CancelInvoke("CheckUnlockOrUpgrade");
    }

    public void Refresh()
    {
        Refresh(model);
    }

    public void Refresh(ModelFloor m)
    {
        // Passing null only detaches the old model's listener and leaves the displayed texts
        // unchanged.
        model = m;
        if (model != null)
        {
            if(txtName)
            {
                txtName.text = m.modelRes.Name;
            }
            

            if (txtDesc)
            {
                txtDesc.text = m.modelRes.Desc;
            }

            if (txtLevel)
            {
                txtLevel.text = m.Level + string.Empty;
            }


            if (txtDamage)
            {
                txtDamage.text = m.GetFinalDamage().ToString() + "产能";
            }

            if (txtSpeed)
            {
                float v = KMTools.RoundToDecimal(m.Speed, 1);
                txtSpeed.text =v + "s";
            }

            if (imgIcon)
            {
                imgIcon.sprite = SpriteRes.GetFloorIcon(m.modelRes.Res);
            }

            if(txtDamageForSpeed)
            {
                float v = KMTools.RoundToDecimal(m.Speed, 1);
                KMUITools.SetText(txtDamageForSpeed, m.GetFinalDamage() + "/" + v + "s");
                
            }

            if(txtUnlockCost)
            {
                txtUnlockCost.text = m.StrCost;
            }

            if(txtUpgradeCost)
            {
                txtUpgradeCost.text = m.bvUpgrade1.ToString();
            }
            if (txtUpgradeCost10)
            {
                txtUpgradeCost10.text = m.bvUpgrade10.ToString();
            }
            if (txtUpgradeCost100)
            {
                txtUpgradeCost100.text = m.bvUpgrade100.ToString();
            }

            if (txtUpgradeAddDps)
            {
                txtUpgradeAddDps.text = m.GetDamageAdditional(1).ToString();
            }
            if (txtUpgradeAddDps10)
            {
                txtUpgradeAddDps10.text = m.GetDamageAdditional(10).ToString();
            }
            if (txtUpgradeAddDps100)
            {
                txtUpgradeAddDps100.text = m.GetDamageAdditional(100).ToString();
            }

            // The floor index is shown one-based, so index 0 displays 第1层.
            KMUITools.SetText(txtFloorNumber, "第" + (ZenveRix.LocalString<FloorData, E_Floor>.instance.GetFloorIndex(m) + 1) + "层");

            if (txtUnlockSkill)
            {
                txtUnlockSkill.text = m.bvUpgradeSkill.ToString();
            }

            if (uiSkills)
            {
                uiSkills.Refresh(m.skillCtrl);
            }

            // Button states are checked right after the texts so a refresh never shows stale
            // affordability.
            CheckUnlockOrUpgrade();

            if (uiRole)
            {
                uiRole.Show(m.modelRole);
            }
        }
    }

    public void CheckUnlockOrUpgrade()
    {
        if(model != null)
        {
            // Needing a skill unlock swaps the single upgrade button for the unlock button, which
            // is colored by whether current gold covers bvUpgradeSkill.
            bool bNeedUnlock = model.NeedUnlockSkill();
            if (btnUnlockSkill)
            {
                btnUnlockSkill.gameObject.SetActive(bNeedUnlock);
                if(bNeedUnlock)
                {
                    KMUITools.SetButtonColor(btnUnlockSkill, ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold >= model.bvUpgradeSkill);
                }
            }

            if (btnUpgrade)
            {
                btnUpgrade.gameObject.SetActive(!bNeedUnlock);
                if(!bNeedUnlock)
                {
                    KMUITools.SetButtonColor(btnUpgrade, model.CanLevelUp(1));
                }
            }

            // The 10 and 100 buttons are recolored even while hidden; their visibility is set only
            // by SetUpgradeActive.
            if (btnUpgrade10)
            {
                KMUITools.SetButtonColor(btnUpgrade10, model.CanLevelUp(10));
            }

            if (btnUpgrade100)
            {
                KMUITools.SetButtonColor(btnUpgrade100, model.CanLevelUp(100));
            }        
        }
    }

    public void SetUpgradeActive(bool active)
    {
        if(btnUpgrade10)
        {
            btnUpgrade10.gameObject.SetActive(active);
        }

        if (btnUpgrade100)
        {
            btnUpgrade100.gameObject.SetActive(active);
        }
    }

    void ShowOtherTwoButtons()
    {
        // Only the first call starts the countdown coroutine; later calls just reset the timer, so
        // at most one coroutine runs.
        if (!isShowLvUp)
        {
            isShowLvUp = true;
            waitTimeHideLvUp = 2;
            SetUpgradeActive(true);
            StartCoroutine(HideOtherTwoButtons());
        }
        else
        {
            waitTimeHideLvUp = 2;
        }
    }

    IEnumerator HideOtherTwoButtons()
    {
        // Time.deltaTime is subtracted once per frame, so the buttons hide about two seconds after
        // the last reset.
        while(waitTimeHideLvUp > 0)
        {
            yield return null;
            waitTimeHideLvUp -= Time.deltaTime;
        }

        SetUpgradeActive(false);
        isShowLvUp = false;
    }

    void OnClickButton()
    {
        // While the extra buttons are shown, a click only extends their lifetime and is not
        // counted toward another double click.
        if(isShowLvUp)
        {
            waitTimeHideLvUp = 2;
            return;
        }

        //0.5秒內 double click
        if (Time.time - lastClickTime < 0.5f)
        {
            // Clicks at 10.0 and 10.3 seconds differ by 0.3, under 0.5, so the second click shows
            // the extra buttons.
            ShowOtherTwoButtons();
        }
        //更新點擊時間
        lastClickTime = Time.time;
    }

    public void BtnUpgrade(int level)
    {
        // Levelling up before Refresh makes the redraw show the new level and costs; the level
        // count comes from the button that calls this.
        Singleton<FloorManager>.instance.LevelUp(model, level);
        OnClickButton();
        Refresh(model);
    }

    public void BtnUnlockSkill()
    {
        // Redraws only when the manager reports that the unlock succeeded.
        if (Singleton<FloorManager>.instance.UnlockSkill(model))
        {
            Refresh(model);
        }
    }

    public void BtnRoleInfo(ModelRole model)
    {
        // Both paths need uiRoleWindow assigned; a null role instead opens the role list with the
        // owned roles and this floor's index.
        if (uiRoleWindow)
        {
            if(model != null)
            {
                UIRoleItem item = UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleItem>(uiRoleWindow);
                item.Show(model);
            }
            else if(prbRoleListPanel)
            {
                UIRoleList item = UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleList>(prbRoleListPanel);
                item.Refresh(ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles, ZenveRix.LocalString<FloorData, E_Floor>.instance.GetFloorIndex(this.model));
            }
        }
    }

    #region 新的開啟視窗，改成所有開啟通知UIFloorList
    public void BtnOpenFloorByList()
    {
        if (uiFloorList)
        {
            // The floor window is opened through the shared list, not by this item itself.
            uiFloorList.BtnOpenFloorWindow(model);
            BtnSound.PlayBtnClick();
        }
    }
    #endregion
    

    public void BtnOpenRoleNFloorPanel()
    {
        if(prbRoleNFloor)
        {
            UIRoleNFloorPanel item = UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleNFloorPanel>(prbRoleNFloor);
            item.BtnOpenFloorList();
            BtnSound.PlayBtnClick();
        }
    }

    [SerializeField]
    UIFloorSelectRole prbFloorSelectRole;
    public void BtnOpenFloorSelectRole()
    {
        UIFloorSelectRole item = UITopInfoCtrl.instance.ShowWindowByPrb<UIFloorSelectRole>(prbFloorSelectRole);
        item.Refresh(model);
        item.gameObject.SetActive(true);
        // Handing this item to the selector lets it call EventOnWorkOn after a role is assigned,
        // which closes this window.
        item.uiFloorItemByRefresh = this;
        BtnSound.PlayBtnClick();
    }

    public void EventOnWorkOff()
    {
        // Closes every popup, not just this window.
        UIPopupCtrl.instance.HideAllWindow();
    }

    public void EventOnWorkOn()
    {
        UITopInfoCtrl.instance.HideWindow(gameObject);
    }
    


    [SerializeField]
    GameObject goHelp;
    public void OnHelpDown()
    {
        // Help shows only while held: OnHelpDown shows goHelp and OnHelpUp hides it again.
        if (goHelp)
        {
            goHelp.SetActive(true);
        }
    }

    public void OnHelpUp()
    {
        if (goHelp)
        {
            goHelp.SetActive(false);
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
