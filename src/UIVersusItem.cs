/*
 * Fills one row of the versus level list from a ModelVersus. The level text is the player's stored
 * PVP level when isPlayerLevel is set, and otherwise the model's templateID. Each optional widget
 * is updated only when it is assigned. It is shown only when the model has a matching value, so
 * zero counts, null models and a zero skillbox hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVersusItem : MonoBehaviour
{


    [SerializeField]
    Text txtLevel;

    public bool isPlayerLevel;
    public UIMoneyItem gemItem;
    public UIMoneyItem rebornItem;
    public UIRoleItem roleItem;
    public UIRoleActionItem actionItem;
    public UISkillItem skillItem;
    
    /// <summary>
    /// 精妙加成处理
    /// </summary>
    public GameObject goSkillSlot;
    [SerializeField]
    Image imgRebornIcon;
    void Start()
    {

    }
    public void Refresh(ModelVersus m)
    {
        // A null model leaves the row as it was.
        if (m == null)
        {
            return;
        }
        // Player rows read the current level from local PVP data rather than from the model, so
        // they show the player's own progress.
        string value = isPlayerLevel ? 
            ZenveRix.LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.PVPLevel)
            : m.templateID.ToString();
        KMUITools.SetText(txtLevel, value);
        // Unity's implicit bool is false for unassigned or destroyed components, so rows built
        // without a widget skip it.
        if (gemItem)
        {
            if (m.diamond > 0)
            {
                gemItem.gameObject.SetActive(true);
                gemItem.Refresh(SpriteRes.ResType.Gem, "x" + m.diamond);
            }
            else
            {
                gemItem.gameObject.SetActive(false);
            }
        }

        if (rebornItem)
        {
            if (m.reborn > 0)
            {
                rebornItem.gameObject.SetActive(true);
                rebornItem.Refresh(SpriteRes.ResType.Reborn, "x" + m.reborn);
            }
            else
            {
                rebornItem.gameObject.SetActive(false);
            }
        }

        if (skillItem)
        {
            if (m.modelSkill != null)
            {
                skillItem.Refresh(m.modelSkill);
                skillItem.gameObject.SetActive(true);
            }
            else
            {
                skillItem.gameObject.SetActive(false);
            }
        }
        if (actionItem)
        {
            if (m.modelAction != null)
            {
                actionItem.Refresh(m.modelAction);
                actionItem.gameObject.SetActive(true);
            }
            else
            {
                actionItem.gameObject.SetActive(false);
            }
        }
        
        if (roleItem)
        {
            if (m.modelRole != null)
            {
                roleItem.ForceShow(m.modelRole);
                roleItem.gameObject.SetActive(true);
            }
            else
            {
                roleItem.gameObject.SetActive(false);
            }
        }


        if (goSkillSlot)
        {
            // skillbox is the key passed to StaticVersusSkill to find the icon sprite shown in
            // imgRebornIcon.
            if (m.skillbox != 0)
            {
                goSkillSlot.SetActive(true);
                imgRebornIcon.sprite = SpriteRes.GetSkillIcon(
                    StaticJson<StaticVersusSkill>.Instance().GetRebornIcon(m.skillbox));
            }
            else
            {
                goSkillSlot.SetActive(false);
            }  
        }



    }


    #region 01.zenverix
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);


    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);


    }
    #endregion
}
