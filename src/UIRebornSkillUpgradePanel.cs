/*
 * Shows the upgrade popup for one reborn shop slot. It displays the skill, its coin and diamond
 * costs with button colours set by affordability, or the lock text when the slot is locked. It
 * also manages the skill's attached bonus, which can be replaced after watching an ad. Upgrades go
 * through UIRebornPanel's buy methods, which act on the slot that panel recorded when it opened
 * this popup. A successful upgrade re-runs Refresh on the same slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRebornSkillUpgradePanel : MonoBehaviour
{
    #region
    [SerializeField] UIVersusSkillItem mainSkillItem;
    [SerializeField] Button btnReplace;

    [SerializeField] GameObject goLock;
    [SerializeField] GameObject goUnlock;

    [SerializeField] UIRebornBonusItem addSkill;
    [SerializeField] GameObject goNotAddSkill;

    [SerializeField] GameObject goUpgrade;
    [SerializeField] Button btnUpgrade;
    [SerializeField] Button btnUpgradeByRedFlower;

    [SerializeField] Text txtLock;
    [SerializeField] Text txtUpgradeCost;
    [SerializeField] Text txtUpgradeByRedFlower;
    #endregion

    /// <summary>
    /// Set by Refresh, this is read by every button handler, so Refresh must run before any of
    /// them.
    /// </summary>
    private UIRebornItem mItem;

    // Use this for initialization
    void Start()
    {
        
    }
    private void OnEnable()
    {
        UIGuideDialogCtrl.ShowTip( ED_Guide.TipRebornSkill );
    }
    public void Refresh( UIRebornItem item )
    {
        mItem = item;
        ModelVersusSkill model = item.model;
        mainSkillItem.Refresh( model );
        if( item.IsUnlock )
        {
            goUpgrade.SetActive( true );
            txtUpgradeCost.text = string.Empty + model.Cost;
            txtUpgradeByRedFlower.text = string.Empty + model.Diamond;
            txtLock.text = string.Empty;

            // The coin button is set to its inactive colour when the skill is maxed or coins fall
            // short, and the diamond button below follows the same rule for diamonds.
            if( model.IsMaxLevel || !model.HasRebornCoinToUpgrade() )
            {
                KMUITools.SetButtonColor( btnUpgrade, false );
            }
            else
            {
                KMUITools.SetButtonColor( btnUpgrade, true );
            }
            if( model.IsMaxLevel || !model.HasRedFlowerToUpgrade() )
            {
                KMUITools.SetButtonColor( btnUpgradeByRedFlower, false );
            }
            else
            {
                KMUITools.SetButtonColor( btnUpgradeByRedFlower, true );
            }

            mainSkillItem.SetUpgradeTextActive( true );
            goUnlock.SetActive( true );
            goLock.SetActive( false );
        }
        else
        {
            mainSkillItem.SetUpgradeTextActive( false );
            goUnlock.SetActive( false );
            goLock.SetActive( true );
            goUpgrade.SetActive( false );
            txtLock.text = item.LockText;
        }
        
        RefreshAddSkill();        
    }
    void RefreshAddSkill()
    {
        // A null result means the skill has no bonus yet, so the placeholder is shown instead.
        ModelRebornBonus m = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.GetBonusItem( mItem.model );
        if( m != null )
        {
            addSkill.gameObject.SetActive( true );
            goNotAddSkill.SetActive( false );
            addSkill.Refresh( mItem.model, m );
            // Replacing an existing bonus is offered only while neither the bonus nor the skill is
            // at its maximum.
            bool flag = !( ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.IsMaxBonus( mItem.model ) || mItem.model.IsMaxLevel );
            KMUITools.SetButtonColor( btnReplace, flag );
        }
        else
        {
            goNotAddSkill.SetActive( true );
            addSkill.gameObject.SetActive( false );
            // With no bonus, the replace button depends only on the skill not being maxed.
            KMUITools.SetButtonColor( btnReplace, !mItem.model.IsMaxLevel );
        }
    }

    public void BtnReplace()
    {
        BtnSound.PlayBtnClick();
        if( ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.IsMaxBonus( mItem.model ) )
        {
            ToastManager.Show( "你的额外奖励已经很丰富了" );
            return;
        }
        if( mItem.model.IsMaxLevel )
        {
            ToastManager.Show( "你的当前技能已经最高等级" );
            return;
        }       
        ModelRebornBonus m = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.GetBonusItem( mItem.model );
        // An existing bonus that is not yet refreshed uses a rewarded ad, and every other case
        // uses an interstitial.
        if( m != null && !m.IsRefresh )
        {
            Singleton<AdsDataManager>.instance.ShowAwardAd( AdRewardCB );
        }
        else
        {
            Singleton<AdsDataManager>.instance.ShowRebornInter( AdInterCB );
        }
    }

    private void AdRewardCB()
    {
        AdCallBack();
        UnityEngine.Analytics.Analytics.CustomEvent( "ad_reborn_reward" );
    }
    private void AdInterCB()
    {
        AdCallBack();
        UnityEngine.Analytics.Analytics.CustomEvent( "ad_reborn_inter" );
    }
    /// <summary>
    /// Both ad callbacks end here, replacing the bonus, saving RebornData before redrawing, and
    /// then logging their own analytics event.
    /// </summary>
    private void AdCallBack()
    {
        ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.ReplaceBonus( mItem.model );
        ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.SaveData();
        RefreshAddSkill();
    }
    public void BtnUpgrade()
    {
        BtnSound.PlayBtnClick();
        // The purchase uses UIRebornPanel's recorded slot, and the popup redraws only on success.
        if( UIRebornPanel.instance.BuyItemByRebornCoin() )
        {
            Refresh( mItem );
        }
    }
    public void BtnUpgradeByRedFlower()
    {
        BtnSound.PlayBtnClick();
        if( UIRebornPanel.instance.BuyItemByDiamond() )
        {
            Refresh( mItem );
        }
    }

    public void KMDebug()
    {
        Debug.Log( " ---------KMDebug----------", this.gameObject );
    }

    public void KMEditor()
    {
        Debug.Log( " ---------KMEditor----------", this.gameObject );
    }
}
