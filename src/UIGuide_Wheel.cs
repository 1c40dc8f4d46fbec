/*
 * Guides the player to open the wheel and then take a wheel skill, in two steps that each show a
 * dialog and then a button. Each button is cloned with CreateAndGuide and given a UIG_ClickButton
 * whose callback starts the next step. The UIG_Canvas sort is raised to 80 once the wheel button
 * is clicked and set back to 60 when a non-null skill event arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_Wheel : UIGuide_Base
{
    private UIG_ClickButton btnTarget;
    private UIG_ClickButton btnWheelGet;

    private void Start() {

    }

    public override ED_Guide GuideType() {
        return ED_Guide.Wheel;
    }

    protected override void OnShow() {
        base.OnShow();
        UIGuideDialogCtrl.instance.ShowDialog(151, GuideBtnWheel);
    }

    private void GuideBtnWheel() {
                
        UIGuideCtrl.instance.SetCollider(true);
        btnTarget = CreateAndGuide(KMFindObj.GetObj("btnWheel")).AddComponent<UIG_ClickButton>();
        btnTarget.Init(OnClick,-45);
    }

    private void OnClick() {
        UIG_Canvas.instance.SetSort(80);
        animCtrl.Hide();
        btnTarget.gameObject.SetActive(false);

        UIGuideDialogCtrl.instance.ShowDialog(152, InvokeGuideGetWheel);
    }

    private void InvokeGuideGetWheel() {
        btnWheelGet = CreateAndGuide(KMFindObj.GetObj("btnGetWheel")).AddComponent<UIG_ClickButton>();
        btnWheelGet.Init(OnClickWheel, 0);
    }

    private void OnClickWheel() {
        btnWheelGet.gameObject.SetActive(false);
        // The collider and pointer are turned off here, so from now on the guide waits only on the
        // skill event.
        UIGuideCtrl.instance.SetCollider(false);
        animCtrl.Hide();
        WheelSkillManager.eventOnSkill += OnGetSkill;
    }

    private void OnGetSkill(ModelPassiveSkillWheel skill) {
        if (skill != null) {
            WheelSkillManager.eventOnSkill -= OnGetSkill;
            SetFinish();
            UIG_Canvas.instance.SetSort(60);
        }
    }

    #region KMGUI
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
