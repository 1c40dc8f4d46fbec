/*
 * Shop box tip. Refresh passes the content model to the box item view and shows its price on the
 * left button. That button closes through the manager's left path with a click.
 */
using UnityEngine;

public class UITipShopItemPanel : UITipPanel
{
    [SerializeField]
    UIShopBoxItem uiBox;

	// Use this for initialization
	void Start ()
    {
	}

    public void Refresh(ModelShopBoxContent m)
    {
        if (uiBox)
        {
            uiBox.Refresh(m);
        }

        if (txtLeftBtn)
        {
            txtLeftBtn.text = m.modelPrice.price.ToString();
        }
    }

    public override void BtnLeft()
    {
        base.BtnLeft();

        BtnSound.PlayBtnClick();
    }
}
