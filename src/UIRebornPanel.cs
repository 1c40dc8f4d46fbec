/*
 * Runs the main reborn screen. It shows the reborn-coin figures and descriptions, lists every
 * active bonus in reused UISkillItem rows, checks the level requirement and coin total before
 * confirming a reborn, and carries out shop purchases. ClickItem records the chosen slot and opens
 * the upgrade panel, and the BuyItem methods act on that recorded slot. Every successful reborn or
 * purchase refreshes the shop list, the bonus rows and the texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRebornPanel : MonoBehaviour
{
    #region
    [SerializeField] Text txtSumCoin;
    [SerializeField] Text txtRebornCoin;
    [SerializeField] UIRebornItemList itemListCtrl;

    [SerializeField] UISkillItem prbItem;
    [SerializeField] GameObject goParentSkill;

    [SerializeField] Text txtDescRobornFac;
    [SerializeField] Text txtHeroAtkSpeed;

    public GameObject goButtonReborn;

    public static UIRebornPanel instance;

    public delegate void DelButtonReborn();
    /// <summary>
    /// This event is raised when the reborn confirmation is shown, not when the reborn completes.
    /// </summary>
    public static DelButtonReborn eventOnBtnReborn;

    List<UISkillItem> uiSkills = new List<UISkillItem>();

    /// <summary>
    /// This is set by ClickItem, and both BuyItem methods use it, so they depend on a slot having
    /// been clicked first.
    /// </summary>
    UIRebornItem curBuyItem;
    [SerializeField]UIRebornSkillUpgradePanel prbUpgrade;
    #endregion
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        RefreshAlreadySkills();
    }    
    private void OnEnable()
    {
        Refresh();

        // Opening the panel clears the Reborn red-point marker, shows its guide tip and switches
        // the music.
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData( ED_RedPoint.Reborn, 0 );

        UIGuideDialogCtrl.ShowTip( ED_Guide.Reborn );

        BGMCtrl.FadeIn( "BGM_Rebuild" );
    }

    public void Refresh()
    {
        string tmp = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.DescRebornAdd;
        txtDescRobornFac.text = tmp;

        tmp = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.DescHeroAtkSpeed;
        txtHeroAtkSpeed.text = tmp;
        KMUITools.SetText( txtRebornCoin, ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.rebornCoin.ToString() );
        if( txtSumCoin )
        {
            double sum = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.GetRebornCoinSum();
            tmp = new BasicValue( sum ).ToString();
            txtSumCoin.text = tmp;
        }
    }

    public void BtnReborn()
    {
        // The hero-level requirement applies only once the Reborn guide flow is finished.
        if( ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishFlow( ED_Guide.Reborn ) )
        {
            int limitLv = GlobalParms.GetInt( "reborn_limit_level" );
            // The required level grows by 25 for each past reborn and is capped at the max
            // setting. For example, base 100 with 2 reborns gives 150, and a max of 120 brings it
            // to 120.
            limitLv += 25 * ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.SumCount;
            int maxLv = GlobalParms.GetInt( "reborn_limit_level_max" );
            if( limitLv > maxLv )
            {
                limitLv = maxLv;
            }
            if( ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Level < limitLv )
            {
                string s = "融资要求老板等级达到" + limitLv + "\n" + "当前老板等级：" + ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Level + "级";
                UITipManager.instance.ShowOneButton( "融资条件", s, "确认" );
                return;
            }
        }
        if( ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.GetRebornCoinSum() > 0 )
        {
            string commonText;
            string heroText;
            string floorText;
            string otherText;
            string supText;

            Singleton<RebornManager>.instance.OutString( out commonText, out heroText,out floorText,out otherText,out supText );
            UITipManager.instance.ShowRebornTip( commonText, heroText, floorText, otherText, CallBackToReborn, supText );
            // Listeners are notified as soon as the confirmation tip appears, whether or not the
            // player accepts.
            if( eventOnBtnReborn != null )
            {
                eventOnBtnReborn();
            }

        }
        else
        {
            ToastManager.Show( "无法融资" );
        }
    }

    private void CallBackToReborn()
    {
        // The screen updates only when RebornManager reports that the reborn succeeded.
        if( Singleton<RebornManager>.instance.Reborn() )
        {
            RefreshAlreadySkills();
            Refresh();            
        }
    }

    public void ClickItem( UIRebornItem item )
    {
        curBuyItem = item;
        UIRebornSkillUpgradePanel tmp = UITopInfoCtrl.instance.ShowWindowByPrb<UIRebornSkillUpgradePanel>( prbUpgrade );
        tmp.Refresh( item );
    }
    public bool BuyItemByRebornCoin()
    {
        if( Singleton<RebornManager>.instance.BuyItemByRebornCoin( curBuyItem.model ) )
        {
            BuyItemSuccess();
            return true;
        }
        return false;
    }

    public bool BuyItemByDiamond()
    {
        if( Singleton<RebornManager>.instance.BuyItemByDiamond( curBuyItem.model ) )
        {
            BuyItemSuccess();
            return true;
        }
        return false;
    }

    void BuyItemSuccess()
    {
        itemListCtrl.RefreshAll();
        RefreshAlreadySkills();
        Refresh();
        KMUITools.SetText( txtRebornCoin, ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.rebornCoin.ToString() );
    }

    /// <summary>
    /// Fills rows in a fixed order: the hero skill, the reborn-factor description, shop skills and
    /// then bonus skills. Each entry is included only if its value is above zero. Rows are reused
    /// by position.
    /// </summary>
    void RefreshAlreadySkills()
    {
        int curListIndex = 0;
        ModelPassiveSkill heroSkill = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.heroSkill;
        if( heroSkill.addValue > 0 )
        {
            GetSkillItem( curListIndex ).Refresh( heroSkill );
            curListIndex++;
        }
        float rebornFac = RebornData.RebornCoinFactor();
        if( rebornFac > 0 )
        {
            GetSkillItem( curListIndex ).SetDesc( ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.DescRebornAdd );
            curListIndex++;
        }
        List<ModelVersusSkill> shopItems = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.shopItems;
        for( int i = 0; i < shopItems.Count; i++ )
        {
            ModelPassiveSkill skill = shopItems[i].modelSkill;
            if( skill.addValue > 0 )
            {
                GetSkillItem( curListIndex ).Refresh( skill );
                curListIndex++;
            }
        }
        List<ModelRebornBonus> r = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.bonusItems;
        for( int i = 0; i < r.Count; i++ )
        {
            ModelPassiveSkill skill = r[i].skill;
            if( skill.addValue > 0 )
            {
                GetSkillItem( curListIndex ).Refresh( skill );
                curListIndex++;
            }
        }
        
    }
    UISkillItem GetSkillItem( int index )
    {
        if( index < uiSkills.Count )
        {
            return uiSkills[index];
        }
        var tmp = KMTools.AddChild<UISkillItem>( goParentSkill, prbItem, true, false );
        uiSkills.Add( tmp );
        // Each pass adds one row and retries, so the recursion stops once the list is long enough
        // for the index.
        return GetSkillItem( index );
    }

    public void BtnExpand()
    {
        goParentSkill.SetActive( true );
    }
    public void BtnHide()
    {
        goParentSkill.SetActive( false );
    }

    void GMText()
    {
    }

    #region GM
    public void KMDebug()
    {
        Debug.Log( " ---------KMDebug----------", this.gameObject );
    }
    public void KMEditor()
    {
        Debug.Log( " ---------KMEditor----------", this.gameObject );
    }
    #endregion
}
