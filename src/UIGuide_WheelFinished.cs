/*
 * Closes the wheel guide. 0.3 seconds after showing, it points at a clone of the wheel close
 * button if the wheel panel is shown, and otherwise finishes at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_WheelFinished : UIGuide_Base
{
    private UIG_ClickButton btnTarget;

    public override ED_Guide GuideType() {
        return ED_Guide.WheelFinished;
    }

    protected override void OnShow() {
        base.OnShow();

        Invoke("InvokeCheck", 0.3f);
    }

    private void InvokeCheck() {
        if(UIWheelPanel.instance.IsShow()) {
            UIG_Canvas.instance.SetSort(80);
            
            UIGuideCtrl.instance.SetCollider(true);
            btnTarget = CreateAndGuide(KMFindObj.GetObj("btnCloseWheel")).AddComponent<UIG_ClickButton>();
            btnTarget.Init(OnClickTarget, 45);
        }
        else {
            SetFinish();
        }
    }

    private void OnClickTarget() {
        btnTarget.gameObject.SetActive(false);
        btnTarget.DestroyThis();
        animCtrl.Hide();
        // The sort goes back to 60, the same value the wheel guide restores when it finishes.
        UIG_Canvas.instance.SetSort(60);
        SetFinish();
    }

    private void Start() {

    }
}
