/*
 * Single-button tip whose button closes through the manager's left path and plays a click.
 */
using UnityEngine;

public class UITipOneButtonPanel : UITipPanel
{
    void Start()
    {

    }

    public override void BtnLeft()
    {
        base.BtnLeft();
        BtnSound.PlayBtnClick();
    }
}
