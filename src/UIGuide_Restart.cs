/*
 * Guides the player to press the fight button. OnShow opens dialog 0xa1, and its callback GuideBtn
 * blocks other input and attaches a UIG_ClickButton to the object CreateAndGuide returns for
 * "btnFight". The click removes that handler, hides the pointer and finishes the step.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_Restart : UIGuide_Base
{
    private UIG_ClickButton btnTarget;

    public UIGuide_Restart()
    {
    }

    private void Start()
    {
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.Restart;
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIGuideDialogCtrl.instance.ShowDialog(0xa1, GuideBtn);
    }

    private void GuideBtn()
    {
        UIGuideCtrl.instance.SetCollider(true);
        btnTarget = CreateAndGuide(KMFindObj.GetObj("btnFight")).AddComponent<UIG_ClickButton>();
        btnTarget.Init(OnClick, 145f);
    }

    private void OnClick()
    {
        btnTarget.gameObject.SetActive(false);
        btnTarget.DestroyThis();

        animCtrl.Hide();
        SetFinish();
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
