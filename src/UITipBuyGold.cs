/*
 * Gold purchase tip. Show writes the gold amount into the inherited value label and the cash price
 * into the left-button label, skipping any label that is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipBuyGold : UITipPanel
{
	// Use this for initialization
	void Start ()
    {
	
	}

    public void Show(string txtCash, string txtGold)
    {
        if (txtValue)
        {
            txtValue.text = txtGold;
        }
        if (txtLeftBtn)
        {
            txtLeftBtn.text = txtCash;
        }
    }
}
