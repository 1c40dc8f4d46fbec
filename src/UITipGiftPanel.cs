/*
 * Gift package tip filled from a ModelShopPackage. RefreshInfo always sets the price, then takes
 * one of two layouts. Template 10 shows its own section with a fixed box name and at most a role,
 * with the box and coin areas hidden. Other templates show the coin amount, the role and the shop
 * box, each only when the package has one. BtnLeft closes the tip through the manager and plays a
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipGiftPanel : UITipPanel
{
    [SerializeField]
    Image imgBox;
    [SerializeField]
    Text txtBoxName;
    [SerializeField]
    Text txtCoin;
    [SerializeField]
    Image imgRole;
    [SerializeField]
    Image imgRoleQua1;
    [SerializeField]
    Image imgRoleQua2;
    [SerializeField]
    Image imgRoleQua3;
    [SerializeField]
    Text txtRoleCount;

    [SerializeField]
    GameObject parentShopBox;
    [SerializeField]
    GameObject parentLongFen;
    [SerializeField]
    Text txtCardSum;
    [SerializeField]
    Text txtCardZhiShao;

    [SerializeField]
    Text txtPrice;

    [SerializeField]
    GameObject parentBox;
    [SerializeField]
    GameObject parentCoin;
    [SerializeField]
    GameObject parenmtRole;
    
	void Start ()
    {
	
	}

    public void RefreshInfo(ModelShopPackage model)
    {
        txtPrice.text=model.CashValueText;

        // Template 10 uses its own layout; every other value goes to the general layout below.
        if (model.templateID == 10)
        {
            parentLongFen.SetActive(true);
            txtBoxName.text = "老干部介绍信";
            parentShopBox.SetActive(true);
            parentBox.SetActive(false);
            parentCoin.SetActive(false);
            // With no role in this layout the role area is hidden.
            if (model.modelRole != null)
            {
                ModelRole modelRole = model.modelRole;
                imgRole.sprite = modelRole.sprIcon;
                parenmtRole.SetActive(true);
                // Exactly one quality frame is enabled when quality is 1, 2 or 3; any other value
                // enables none.
                if (imgRoleQua1)
                {
                    imgRoleQua1.enabled = modelRole.quality == 1;
                }
                if (imgRoleQua2)
                {
                    imgRoleQua2.enabled = modelRole.quality == 2;
                }
                if (imgRoleQua3)
                {
                    imgRoleQua3.enabled = modelRole.quality == 3;
                }
                if (txtRoleCount)
                {
                    // In this layout the role count is always one.
                    txtRoleCount.text = "1";
                }
            }
            else
            {
                parenmtRole.SetActive(false);
            }
        }
        else
        {
            parentLongFen.SetActive(false);
            // The coin area appears only for a positive coin value; zero or less hides it.
            if (model.bvCoin > new BasicValue(0))
            {
                parentCoin.SetActive(true);
                txtCoin.text = model.bvCoin.ToString();
            }
            else
            {
                parentCoin.SetActive(false);
            }

            if (model.modelRole != null)
            {
                ModelRole modelRole = model.modelRole;
                imgRole.sprite = modelRole.sprIcon;
                parenmtRole.SetActive(true);
                // Same quality frame choice as above. In this branch the count label is filled
                // only in the shop box section.
                if (imgRoleQua1)
                {
                    imgRoleQua1.enabled = modelRole.quality == 1;
                }
                if (imgRoleQua2)
                {
                    imgRoleQua2.enabled = modelRole.quality == 2;
                }
                if (imgRoleQua3)
                {
                    imgRoleQua3.enabled = modelRole.quality == 3;
                }
            }
            else
            {
                parenmtRole.SetActive(false);
            }
            // Without a shop box, both box areas are hidden. With one, sumRoleCount 10 and
            // RoleCount 3 give "*10" and "*3", and the role count label gets the plain 3.
            if (model.modelShopBox != null)
            {
                imgBox.sprite = SpriteRes.GetBoxSpr(model.modelShopBox.ResName);
                txtRoleCount.text = "" + model.RoleCount;
                txtCardSum.text = "*" + model.modelShopBox.sumRoleCount;
                txtBoxName.text = model.modelShopBox.Name;
                txtCardZhiShao.text = "*" + model.RoleCount;
                parentBox.SetActive(true);
                parentShopBox.SetActive(true);
            }
            else
            {
                parentShopBox.SetActive(false);
                parentBox.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The left button here closes through the manager, which runs the callback given to ShowGift.
    /// </summary>
    public override void BtnLeft()
    {
        base.BtnLeft();
        BtnSound.PlayBtnClick();
    }
}
