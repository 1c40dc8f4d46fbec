/*
 * Points at the floor view's unlock-build control, one unit higher, and keeps the pointer there
 * until a build is unlocked. Completion is read from needUnlockBuildIndex, not from the event
 * argument, so any value above zero finishes the step. That holds whether it is checked at start
 * or after FloorManager.eventOnUnlockBuild.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_UnlockBuild : UIGuide_Base
{
    public UIGuide_UnlockBuild()
    {
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.UnlockBuild;
    }

    protected override void OnShow()
    {
        Begin();
    }

    private void Update()
    {
        HideAnimByFloor();
    }

    private void Begin()
    {
        FloorManager.eventOnUnlockBuild += OnBuild;
        // Checked before the pointer is placed, so a build that is already unlocked finishes the
        // step at once; OnBuild ignores the 0.
        OnBuild(0);
        Vector3 pos = FloorViewCtrl.instance.GuideUnlockBuild().position;
        pos.y += 1;
        animCtrl.SetPos(pos);
        animCtrl.SetRot(Quaternion.identity);
        animCtrl.PlayePoint();
        animCtrl.KeepPos(true);
    }

    private void OnDestroy()
    {
        FloorManager.eventOnUnlockBuild -= OnBuild;
    }

    protected override void OnHide()
    {
        animCtrl.Hide();
    }

    private void OnBuild(int index)
    {
        Debug.Log("当前解锁的楼数 " + LocalString<FloorData, E_Floor>.instance.needUnlockBuildIndex);
        if (LocalString<FloorData, E_Floor>.instance.needUnlockBuildIndex > 0)
        {
            FloorManager.eventOnUnlockBuild -= OnBuild;
            SetFinish();
        }
    }

    private void Start()
    {
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", base.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", base.gameObject);
    }
}
