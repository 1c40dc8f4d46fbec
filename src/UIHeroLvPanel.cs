/*
 * Hero level panel that shows name, level, damage and the cost of 1, 10 and 100 upgrades, and
 * performs those upgrades against the hero's gold. Level events refresh the texts and the cached
 * single-upgrade cost, while the timing event and each upgrade recolour the three buttons by
 * affordability. The 10x and 100x buttons appear after a double tap within half a second or a
 * force touch from the button script. They hide after two seconds without further use, driven by
 * isShowLvUp, waitTimeHideLvUp and one coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

/// <summary>
/// 主角面板
/// </summary>
public class UIHeroLvPanel : MonoBehaviour {
    [SerializeField]
    private Text txtPlayerName;

    [SerializeField]
    private Text txtLv;

    [SerializeField]
    private Text txtUpgradeCost, txtUpgradeCost10, txtUpgradeCost100;

    [SerializeField]
    private Text txtDamage;

    [SerializeField]
    private Button btnOpenDetail;

    [SerializeField]
    private Button btn1, btn10, btn100;

    [SerializeField]
    private GameObject prbStatis;

    /// <summary>
    /// Cached single-upgrade cost, refreshed only on level events; Upgrade charges this value.
    /// </summary>
    BasicValue curCost;


    /// <summary>
    /// Time of the last upgrade click, used to detect a double tap.
    /// </summary>
    float lastClickTime;

    [DisableEdit]
    public bool isShowLvUp;
    /// <summary>
    /// Seconds left before the extra buttons hide; any use while they are shown resets it to 2.
    /// </summary>
    float waitTimeHideLvUp;

    [SerializeField]
    private GameObject parentDetail;

    void Start () {
        // refresh hero level
        HeroData.eventOnLevel += EventOnHeroValue;
        // Syncs once with the current level, since the event only reports changes.
        EventOnHeroValue(LocalString<HeroData, E_HeroAttribute>.instance.Level);
        BuffModelManager.eventOnValue += EventOnBuff;
        UIPopupCtrl.eventOnOpen += BtnCloseDetail;

		LocalString<PVPData, ED_PvpData>.eventOnValue += RefreshPlayerName;
        // Likewise pulls the current name; the handler ignores every other key of the same data.
        RefreshPlayerName(ED_PvpData.PVPName, LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPName));

        TimeManager.eventOnTimming += RefreshUpgradeState;
    }

	void OnDestroy() {
        HeroData.eventOnLevel -= EventOnHeroValue;
        BuffModelManager.eventOnValue -= EventOnBuff;
        UIPopupCtrl.eventOnOpen -= BtnCloseDetail;

        LocalString<PVPData, ED_PvpData>.eventOnValue -= RefreshPlayerName;
        TimeManager.eventOnTimming -= RefreshUpgradeState;
	}

	void RefreshPlayerName(ED_PvpData e, string v)
	{
		if(txtPlayerName && e == ED_PvpData.PVPName)
		{
			txtPlayerName.text = v;
		}
	}

    void EventOnHeroValue(int curlv)
    {
        curCost = LocalString<HeroData, E_HeroAttribute>.instance.bvUpdateCost01;
        KMUITools.SetText(txtUpgradeCost, curCost.ToString());
        KMUITools.SetText(txtLv, "Lv." + curlv);

        KMUITools.SetText(txtUpgradeCost10, LocalString<HeroData, E_HeroAttribute>.instance.bvUpdateCost10.ToString());
        KMUITools.SetText(txtUpgradeCost100, LocalString<HeroData, E_HeroAttribute>.instance.bvUpdateCost100.ToString());
        RefreshAttack();
        RefreshUpgradeState(0);
    }

    /// <summary>
    /// Recolours each assigned button by whether current gold covers its cost, and runs on the
    /// timing event so the colours follow gold as it changes. The time argument is not read, so
    /// callers pass 0.
    /// </summary>
    void RefreshUpgradeState(float time)
    {
        int curlv = LocalString<HeroData, E_HeroAttribute>.instance.Level;
        if (btn1)
        {
            BasicValue bv = LocalString<HeroData, E_HeroAttribute>.instance.bvUpdateCost01; 
            KMUITools.SetButtonColor(btn1, LocalString<HeroData, E_HeroAttribute>.instance.Gold >= bv);
        }
        if (btn10)
        {
            BasicValue bv = LocalString<HeroData, E_HeroAttribute>.instance.bvUpdateCost10;
            KMUITools.SetButtonColor(btn10, LocalString<HeroData, E_HeroAttribute>.instance.Gold >= bv);
        }
        if (btn100)
        {
            BasicValue bv = LocalString<HeroData, E_HeroAttribute>.instance.bvUpdateCost100;
            KMUITools.SetButtonColor(btn100, LocalString<HeroData, E_HeroAttribute>.instance.Gold >= bv);
        }
    }

    void EventOnBuff(BuffType tp, float f, BasicValue bv)
    {
        // Only these production buffs change the shown attack, so other buff types are ignored.
        if (tp == BuffType.主动产能 || tp == BuffType.总产能 || tp == BuffType.在线时总产能初始值)
        {
            RefreshAttack();
        }
    }

    void RefreshAttack()
    {
        string show = string.Empty;
        // 此处是艺术显示
        show += Hero.instance.ShowAtk + " 产能";
        KMUITools.SetText(txtDamage, show);
    }

    /// <summary>
    /// Plays the sound and effect first, then shows a toast and stops when the cached cost exceeds
    /// gold. Otherwise it deducts the cost, levels up, saves, and records the click for the
    /// double-tap check.
    /// </summary>
    public void Upgrade()
    {
        ZenveRix.SoundManager.PlaySound("Hero_LvUp", transform.position);
        HeroUpgradeFx.PlayFx();
        if (curCost > LocalString<HeroData, E_HeroAttribute>.instance.Gold)
        {
            ToastManager.Show("现金不足");
            return;
        }

        LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, -curCost);
        LocalString<HeroData, E_HeroAttribute>.instance.UpgradeHero();
        // SaveData follows both the deduction and the level-up, so one save holds the new gold and
        // level.
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        OnClickButton();
        RefreshUpgradeState(0);
    }

    /// <summary>
    /// Same flow as Upgrade, but reads the 10-level cost fresh instead of using the cached value.
    /// </summary>
    public void Upgrade10()
    {
        HeroUpgradeFx.PlayFx();
        ZenveRix.SoundManager.PlaySound("Hero_LvUp", transform.position);
        int curLv = LocalString<HeroData, E_HeroAttribute>.instance.Level;
        BasicValue bv = LocalString<HeroData, E_HeroAttribute>.instance.bvUpdateCost10;
        if (bv > LocalString<HeroData, E_HeroAttribute>.instance.Gold)
        {
            ToastManager.Show("现金不足");
            return;
        }

        LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, -bv);
        LocalString<HeroData, E_HeroAttribute>.instance.UpgradeHero10();
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        OnClickButton();
        RefreshUpgradeState(0);
    }

    public void Upgrade100()
    {
        HeroUpgradeFx.PlayFx();
        ZenveRix.SoundManager.PlaySound("Hero_LvUp", transform.position);
        int curLv = LocalString<HeroData, E_HeroAttribute>.instance.Level;
        BasicValue bv = LocalString<HeroData, E_HeroAttribute>.instance.bvUpdateCost100;
        if (bv > LocalString<HeroData, E_HeroAttribute>.instance.Gold)
        {
            ToastManager.Show("现金不足");
            return;
        }

        LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, -bv);
        LocalString<HeroData, E_HeroAttribute>.instance.UpgradeHero100();
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        OnClickButton();
        RefreshUpgradeState(0);
    }


    /// <summary>
    /// While the extra buttons are shown, a click only extends their timer; otherwise two clicks
    /// less than 0.5 s apart reveal them, e.g. clicks at 10.0 s and 10.3 s.
    /// </summary>
    void OnClickButton()
    {
        if(isShowLvUp)
        {
            waitTimeHideLvUp = 2;
            return;
        }
        if( Time.time - lastClickTime < 0.5f)
        {
            ShowOtherTwoButtons();
        }
        // Recorded on each click made outside the shown state, so each click is compared with the
        // one before it.
        lastClickTime = Time.time;
    }

    public void ShowUpgradeBtnByForceTouch()
    {
        if (isShowLvUp)
        {
            waitTimeHideLvUp = 2;
            return;
        }
        ShowOtherTwoButtons();
        lastClickTime = Time.time;
    }

    /// <summary>
    /// Starts the hide coroutine only on the first reveal and later calls just reset the timer, so
    /// only one countdown runs at a time.
    /// </summary>
    void ShowOtherTwoButtons()
    {
        if (!isShowLvUp)
        {
            isShowLvUp = true;
            waitTimeHideLvUp = 2;
            if (btn10)
            {
                btn10.gameObject.SetActive(true);
            }
            if (btn100)
            {
                btn100.gameObject.SetActive(true);
            }
            StartCoroutine(HideOtherTwoButtons());
        }
        else
        {
            waitTimeHideLvUp = 2;
        }
    }

    /// <summary>
    /// Counts the timer down by frame time, so the buttons hide about two seconds after the last
    /// reset; then clears the flag so the next double tap can reveal them again.
    /// </summary>
    IEnumerator HideOtherTwoButtons()
    {
        while(waitTimeHideLvUp > 0)
        {
            yield return null;
            waitTimeHideLvUp -= Time.deltaTime;
        }
        if (btn10)
        {
            btn10.gameObject.SetActive(false);
        }
        if (btn100)
        {
            btn100.gameObject.SetActive(false);
        }
        isShowLvUp = false;
    }

    public void BtnOpenDetail()
    {
        // A disabled button component blocks opening the detail view even when this method is
        // called directly.
        if (btnOpenDetail.enabled == false)
            return;
        parentDetail.SetActive(true);
        ZenveRix.SoundManager.PlaySound("Card_Click", Vector3.zero);
    }

    public void BtnCloseDetail()
    {
        // Zeroing the timer ends a running hide coroutine at its next check, hiding the extra
        // buttons along with the detail view.
        waitTimeHideLvUp = 0.0f;
        parentDetail.SetActive(false);
    }

    public void BtnOpenCurGameInfo()
    {
        if(prbStatis)
        {
            UITopInfoCtrl.instance.ShowWindowByPrb(prbStatis);
        }
        BtnSound.PlayBtnClick();
        RefreshUpgradeState(0);
    }

    // 开发者工具 
    public void KMDebug()
	{
		Debug.Log(" ---------KMDebug----------", gameObject);
	}
	
	public void KMEditor()
	{
		Debug.Log(" ---------KMEditor----------", gameObject);
	}
}
