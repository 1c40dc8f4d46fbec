/*
 * Shows a closing dialog for the reborn guide once two seconds have passed since the guide showed
 * and no panel is open, and finishes the guide when the dialog ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_RebornFinished : UIGuide_Base {

    private bool isUpdate;

    public override ED_Guide GuideType() {
        return ED_Guide.RebornFinised;
    }

    protected override void OnShow() {
        Invoke("SetEnable", 2f);
    }

    private void SetEnable() {
        isUpdate = true;
    }

    private void Start() {

    }

    private void Update() {
        if (isUpdate && IsNoPanel()) {
            // The flag is cleared first, so the dialog is requested once even if Update runs again
            // before the dialog closes.
            isUpdate = false;                        
            UIGuideDialogCtrl.instance.ShowDialog(51, SetFinish);
            UIGuideDialogCtrl.isPlayLetsgo = true;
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
