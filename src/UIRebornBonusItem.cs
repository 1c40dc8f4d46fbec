/*
 * Shows one reborn bonus entry: the bonus skill's icon, plus a description and text colour chosen
 * by the bonus step that RebornData reports for the given versus skill.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRebornBonusItem : MonoBehaviour
{
    #region
    [SerializeField]Text txtAddDesc;
    [SerializeField]Image imgIcon;

    [SerializeField] Color color1 = Color.white;
    [SerializeField] Color color2 = Color.red;
    [SerializeField] Color color3 = Color.green;
    #endregion

    // Use this for initialization
    void Start()
    {
        
    }
    public void Refresh( ModelVersusSkill skill, ModelRebornBonus m )
    {
        if( imgIcon )
        {
            imgIcon.sprite = m.skill.sprIcon;
        }
        int step = ZenveRix.LocalInt<RebornData, ED_RebornData>.instance.GetBonusStep( skill );
        txtAddDesc.text = m.GetCurAddDesc( step );

        // Step 1 uses color1 and step 2 uses color2, while any other step, including 0 or
        // negative, uses color3.
        if( step == 1 )
        {
            txtAddDesc.color = color1;
        }
        else if( step == 2 )
        {
            txtAddDesc.color = color2;
        }
        else
        {
            txtAddDesc.color = color3;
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
