/*
 * Builds a read-only summary of the reborn bonuses. It shows the reborn-factor and attack-speed
 * descriptions, then one row per shown shop skill with a positive value. Bonus items marked IsShow
 * get their own row, and other bonus items fold their value into the row of the shop skill with
 * the same template ID. Rows are created on demand and reused by position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRebornSkillInfo : MonoBehaviour
{
    #region
    [SerializeField] Text txtDescRobornFac;
    [SerializeField] Text txtHeroAtkSpeed;

    [SerializeField] GameObject goParentSkill;
    [SerializeField] UISkillItem prbItem;
    List<UISkillItem> uiSkills = new List<UISkillItem>();
    #endregion
    // Use this for initialization
    void Start()
    {
        
    }

    private void OnEnable()
    {
        Refresh();
    }
    UISkillItem GetSkillItem( int index )
    {
        if( index < uiSkills.Count )
        {
            return uiSkills[index];
        }
        var tmp = KMTools.AddChild<UISkillItem>( goParentSkill, prbItem, true, false );
        uiSkills.Add( tmp );
        // New rows are activated here, unlike the main panel's version of this method.
        tmp.gameObject.SetActive( true );
        return GetSkillItem( index );
    }
    public void Refresh()
    {
        string tmp = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.DescRebornAdd;
        txtDescRobornFac.text = tmp;

        tmp = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.DescHeroAtkSpeed;
        txtHeroAtkSpeed.text = tmp;

        RefreshAlreadySkills();
    }

    void RefreshAlreadySkills()
    {
        int curListIndex = 0;
        // Rows are mapped by skill template ID so that later bonus items can find the shop-skill
        // row they stack onto.
        Dictionary<int, UISkillItem> uiSkillsMark = new Dictionary<int, UISkillItem>();

        List<ModelVersusSkill> shopItems = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.shopItems;
        for( int i = 0; i < shopItems.Count; i++ )
        {
            if( shopItems[i].IsShow )
            {
                ModelPassiveSkill skill = shopItems[i].modelSkill;
                if( skill.addValue > 0 )
                {
                    var skillItem = GetSkillItem( curListIndex );
                    skillItem.Refresh( skill );
                    skillItem.SetDesc( skill.GetDesc() );
                    // Dictionary.Add throws on a repeated key, so shown shop skills with a
                    // positive value need distinct template IDs.
                    uiSkillsMark.Add( skill.templateID, skillItem );
                    curListIndex++;
                }
            }            
        }
        List<ModelRebornBonus> r = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.bonusItems;
        for( int i = 0; i < r.Count; i++ )
        {
            ModelPassiveSkill skill = r[i].skill;
            if( r[i].IsShow ) //不与其他重叠加成的
            {
                var skillItem = GetSkillItem( curListIndex );
                skillItem.Refresh( skill );
                skillItem.SetDesc( skill.GetDesc() );
                curListIndex++;
            }
            else if( uiSkillsMark.ContainsKey( skill.templateID ) )
            {                
                // The row's description shows the summed value. For example, a shop value of 10
                // plus a bonus of 5 is described as 15.
                float rate = uiSkillsMark[skill.templateID].model.addValue;
                uiSkillsMark[skill.templateID].SetDesc( skill.GetDesc( skill.addValue + rate ) );
            }            
        }        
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
