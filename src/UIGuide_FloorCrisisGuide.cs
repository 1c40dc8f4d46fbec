/*
 * Walks the player to the current crisis floor. Starting 0.2 s after the panel shows, Update waits
 * until no panel is open and a crisis floor exists, then scrolls the camera there and shows a
 * dialog. After the dialog it pins a tap finger on the floor, and it finishes the step when
 * FloorCaseManager reports the case done.
 */
using ZenveRix;
using UnityEngine;

public class UIGuide_FloorCrisisGuide : UIGuide_Base
{
    bool isUpdate = false;
    Vector3 clickPos = Vector3.zero;
    public int testFloorIndex = 0;

    public override ED_Guide GuideType()
    {
        return ED_Guide.FloorCrisisGuide;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Invoke looks methods up by name, so renaming Begin or GuideClick would stop this flow
        // without any error.
        Invoke("Begin", .2f);
    }

    void Begin()
    {
        isUpdate = true;
    }

    private void OnDestroy()
    {
        FloorCaseManager.eventOnFinishCase -= OnFinished;
    }

    private void Update()
    {
        if (isUpdate)
        {
            if (IsNoPanel())
            {
                ModelFloor f = FloorCaseManager.instance.curCrisisFloor;
                if (f!=null)
                {
                    ScrollToFloor(f);
                    // Cleared so the camera move starts only once.
                    isUpdate = false;
                }
            }
        }
    }

    void ScrollToFloor(ModelFloor mf)
    {
        float duration = 0.4f;
        FloorView_Normal fv = FloorViewCtrl.instance.GetFloorView(mf);
        clickPos = fv.transform.position;
        // The camera target is 1.5 units above the floor view, and the dialog waits the same 0.4 s
        // that the move takes.
        clickPos.y += 1.5f;
        CamMoveByFloor.instance.BeginMoveToY(clickPos.y, duration);
        Invoke("GuideClick", duration);
    }

    void GuideClick()
    {
        UIGuideDialogCtrl.instance.ShowDialog(60, DialogFinish);
    }

    void DialogFinish()
    {
        UIGuideCtrl.instance.PlayTap(clickPos, Quaternion.identity);
        animCtrl.SetParent(UIBattleCtrl.instance.transform);
        animCtrl.PlayTap();
        // Makes G_Animator.Update hold the finger at its stored position while it sits under the
        // battle view.
        animCtrl.KeepPos(true);
        FloorCaseManager.eventOnFinishCase += OnFinished;
    }

    void OnFinished(ModelFloor m)
    {
        // This subscription exists only after the dialog closes; OnDestroy also removes it.
        SetFinish();
        FloorCaseManager.eventOnFinishCase -= OnFinished;
    }

    void Start()
    {

    }

    /// <summary>
    /// Editor helper that moves the camera to the unlocked floor at testFloorIndex; an index past
    /// the list end is ignored.
    /// </summary>
    [ContextMenu("跳转到Fllor")]
    void TestToFloor()
    {
       var lstModels = ZenveRix.LocalString<FloorData, E_Floor>.instance.GetUnlockFloors();

        if (testFloorIndex < lstModels.Count)
        {
            ModelFloor m = lstModels[testFloorIndex];
            FloorView_Normal view = FloorViewCtrl.instance.GetFloorView(m);
            CamMoveByFloor.instance.BeginMoveToY(view.GetPosY(), .3f);
        }
        
    }

}
