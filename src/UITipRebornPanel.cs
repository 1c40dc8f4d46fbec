/*
 * Reborn tip filled by SetRebornPanel, which writes the main content, the value and three extra
 * labels, leaving the title and button labels as they were. Left closes with a cancel sound and
 * right closes with a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipRebornPanel : UITipPanel
{
    [SerializeField]
    Text txtSkill01;
    [SerializeField]
    Text txtSkill03;
    [SerializeField]
    Text txtContent02;


    public void SetRebornPanel(string c1,string value ,string skill1,string c2,string skill3)
    {
        SetContent(c1);
        KMUITools.SetText(txtValue, value);
        KMUITools.SetText(txtSkill01, skill1);
        KMUITools.SetText(txtSkill03, skill3);
        KMUITools.SetText(txtContent02, c2);
    }

    public override void BtnLeft()
    {
        base.BtnLeft();
        BtnSound.PlayBtnCancel();
    }
    public override void BtnRight()
    {
        base.BtnRight();
        BtnSound.PlayBtnClick();
    }
}
