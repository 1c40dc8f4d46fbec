/*
 * One wish cell. Refresh fills the count, icon, success-rate text and role-tier images from a
 * model. It also clears the selection mark and resets the role slot to its placeholder;
 * SetRoleIcon later fills that slot. Clicks reach UIWishCtrl.instance.OnClickItem only when the
 * cell has a model and clicks are enabled. Every field is null-checked, so the money and role
 * prefabs can leave out the parts they lack.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIWishItem : MonoBehaviour
{
    [SerializeField] Text txtCount;
    [SerializeField] Text txtRare;
    [SerializeField] Image imgIcon;

    [SerializeField] Image imgNorRole1;
    [SerializeField] Image imgNorRole2;
    [SerializeField] Image imgHigRole1;
    [SerializeField] Image imgHigRole2;
    [SerializeField] Image imgRoleNone;
    [SerializeField] Image imgRoleIcon;
    [SerializeField] Text txtRoleName;
    [SerializeField] Image imgSelect;

    Sprite spr;
    public ModelActivityWish model;

    bool canClick = true;



    void Start()
    {

    }

    public void Refresh(ModelActivityWish m)
    {
        model = m;
        if (imgSelect)
        {
            imgSelect.enabled = false;
        }

        // With a null model, only the model and the selection mark are reset, and the other
        // visuals keep their old values.
        if (m != null)
        {
            if (txtCount)
            {
                txtCount.text = m.rewardNum.ToString();
            }
            if (imgIcon)
            {
                imgIcon.sprite = m.GetIcon();
            }
            if (txtRare)
            {
                // For example, a rewardRare of 30 shows 成功率30%.
                txtRare.text = "成功率" + m.rewardRare + "%";
            }
            if (imgNorRole1)
            {
                imgNorRole1.enabled = m.IsNormalRole();
            }
            if (imgNorRole2)
            {
                imgNorRole2.enabled = m.IsNormalRole();
            }
            if (imgHigRole1)
            {
                imgHigRole1.enabled = m.IsHighRole();
            }
            if (imgHigRole2)
            {
                imgHigRole2.enabled = m.IsHighRole();
            }
            if (imgRoleNone)
            {
                // The role slot always starts as the placeholder. The real role appears only after
                // SetRoleIcon runs.
                imgRoleNone.enabled = true;
            }
            if (imgRoleIcon)
            {
                imgRoleIcon.enabled = false;
            }
        }
    }

    public void SetToSelect(bool sel)
    {
        if (imgSelect)
        {
            imgSelect.enabled = sel;
        }
    }

    /// <summary>
    /// m is read whenever imgRoleIcon or txtRoleName is assigned, so callers pass a role that has
    /// already been drawn.
    /// </summary>
    public void SetRoleIcon(ModelRole m)
    {
        if (imgRoleNone) { imgRoleNone.enabled = false; }
        if (imgRoleIcon)
        {
            imgRoleIcon.enabled = true;
            imgRoleIcon.sprite = m.sprIcon;
        }

        if (txtRoleName)
        {
            txtRoleName.text = m.roleName;
        }
    }

    public void SetClickEnable(bool b)
    {
        canClick = b;
    }

    /// <summary>
    /// Wired to the cell's button. UIWishCtrl.instance must exist when the cell is clicked.
    /// </summary>
    public void BtnItemByWishSelect()
    {
        if (model != null && canClick)
        {
            UIWishCtrl.instance.OnClickItem(this);
        }
    }





    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    public void KMEditor()
    {

        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
