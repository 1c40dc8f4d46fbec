/*
 * Applies the effects of finishing a guide step. It marks the step in GuideData, grants rewards
 * and opens game systems through GameSystemData, then advances CurBaseStep and raises
 * eventOnBaseStep so listeners learn the new stage. Guide panels reach it through
 * UIGuide_Base.SetFinish. The context-menu methods let the editor force all systems open, or set
 * one step's flag from testTipTp and testFinish.
 */
using ZenveRix;
using UnityEngine;


public class GuideManager : Singleton<GuideManager>
{
    /// <summary>
    /// Static delegate, raised with the current stage after every advance and also when an older
    /// step is finished again.
    /// </summary>
    public static DelOnStep eventOnBaseStep;
    [SerializeField]
    bool testFinish = false;
    [SerializeField]
    ED_Guide testTipTp = ED_Guide.TipRole;
    // Use this for initialization
    void Start()
    {

    }

    void OnTrainFinished()
    {
        // The amount is stored in UITrainCtrl.lastExp before it is added, so that value matches
        // what was just granted.
        UITrainCtrl.lastExp = 2;
        PVPPlayerManager.instance.AddExp(UITrainCtrl.lastExp);
    }

    void OnTrainPKFinished()
    {
        UITrainCtrl.lastExp = 3;
        PVPPlayerManager.instance.AddExp(UITrainCtrl.lastExp);
    }

    public void SetBaseStepFinished(ED_Guide e)
    {
        // The step's own flag is set first, in memory only; GuideData is saved later, and only in
        // the branch that advances the stage.
        GuideData.instance.SetData(e, 1);
        // isSave decides only whether GameSystemData is saved after the switch.
        bool isSave = true;
        switch (e)
        {
            case ED_Guide.NewName:
                RoleData rd = RoleData.instance;
                // Adds one copy of each of these three roles, then puts the roles at hasRoles
                // indexes 1 and 2 into PVP slots 0 and 1 and saves both stores.
                ModelRole mr = RoleData.instance.GetRole(110034);
                RoleData.instance.AddRoleCount(mr, 1);
                mr = RoleData.instance.GetRole(110030);
                RoleData.instance.AddRoleCount(mr, 1);
                mr = RoleData.instance.GetRole(110014);
                RoleData.instance.AddRoleCount(mr, 1);
                RoleData.instance.SaveData();
                PVPData.instance.SetPos(0, RoleData.instance.hasRoles[1]);
                PVPData.instance.SetPos(1, RoleData.instance.hasRoles[2]);
                PVPData.instance.SaveData();
                GameSystemData.instance.OpenSystem(ED_GameSystem.PVP);

                Debug.Log("增加了角色、设置了角色位置");
                break;
            case ED_Guide.TrainDance1:
            case ED_Guide.TrainDance2:
            case ED_Guide.TrainDance3:
            case ED_Guide.TrainDance4:
                OnTrainFinished();
                // The first three training steps open no system, so system data is not saved. The
                // fourth opens Achievement and saves.
                isSave = false;
                if (e == ED_Guide.TrainDance4)
                {
                    GameSystemData.instance.OpenSystem(ED_GameSystem.Achievement);
                    isSave = true;
                }
                break;
            case ED_Guide.SetActionToDance:
                GameSystemData.instance.OpenSystem(ED_GameSystem.Mission);
                break;
            case ED_Guide.TrainDance5:
                OnTrainPKFinished();
                GameSystemData.instance.OpenSystem(ED_GameSystem.PVPMatch);
                GameSystemData.instance.OpenSystem(ED_GameSystem.Floor);
                break;
            case ED_Guide.UnlockBuild:
                GameSystemData.instance.OpenSystem(ED_GameSystem.OffLineAward);
                break;
            case ED_Guide.TakeShopFreeBox:
                GameSystemData.instance.OpenSystem(ED_GameSystem.RepeatFlow);
                break;
            case ED_Guide.GiveUp:
                GameSystemData.instance.OpenSystem(ED_GameSystem.Wheel);
                break;
            case ED_Guide.Restart:
                GameSystemData.instance.OpenSystem(ED_GameSystem.Angel);
                break;
            case ED_Guide.FloorCrisis:
                GameSystemData.instance.OpenSystem(ED_GameSystem.FloorCrisis);
                break;
            case ED_Guide.FloorCrisisGuide:
                // Also sets the BaseFinished flag itself, then asks for a native store review.
                GuideData.instance.SetData(ED_Guide.BaseFinished, 1);
                NativeReviewRequest.RequestReview();
                break;
            default:
                isSave = false;
                break;
        }

        if (isSave)
        {
            GameSystemData.instance.SaveData();
        }

        int curBase = (int)e;
        int last = (int)GuideData.instance.GetCurBaseStage();
        // Finishing a step older than the stored stage leaves CurBaseStep as it is. For example,
        // with CurBaseStep 7, finishing step 5 only warns and re-raises the event with 7, while
        // finishing step 7 stores 8.
        if (curBase < last)
        {
            Debug.LogWarning("完成的新手阶段的引导比当前的引导低");
            if (eventOnBaseStep != null)
            {
                eventOnBaseStep(GuideData.instance.GetCurBaseStage());
            }
        }
        else
        {
            int curValue = curBase + 1;
            // FloorCrisisGuide jumps straight to BaseFinished instead of moving to the next enum
            // value.
            if (e == ED_Guide.FloorCrisisGuide)
            {
                curValue = (int)ED_Guide.BaseFinished;
            }
            GuideData.instance.SetData(ED_Guide.CurBaseStep, curValue);
            if (eventOnBaseStep != null)
            {
                eventOnBaseStep(GuideData.instance.GetCurBaseStage());
            }
            GuideData.instance.SaveData();
        }
    }

    /// <summary>
    /// Forces the stage to BaseFinished without setting single flags or opening systems.
    /// IsFinishFlow still reports every earlier flow as done.
    /// </summary>
    public void SetBaseStepFinishedAll()
    {
        GuideData.instance.SetData(ED_Guide.CurBaseStep, (int)ED_Guide.BaseFinished);
        if (eventOnBaseStep != null)
        {
            eventOnBaseStep(GuideData.instance.GetCurBaseStage());
        }
        GuideData.instance.SaveData();
    }

    [ContextMenu("开启所有系统")]
    public void OpenAllGameSystem()
    {
        // Guide progress and system flags are saved separately, each right after it changes.
        GuideData.instance.GMFinishedAdd();
        GuideData.instance.SaveData();
        GameSystemData.instance.OpenAll();
        GameSystemData.instance.SaveData();
    }

    [ContextMenu("设置教学是否完成")]
    public void TestSetFinishState()
    {
        // Writes 1 or 0, following testFinish, to the testTipTp flag and saves it.
        GuideData.instance.SetData(testTipTp, testFinish ? 1 : 0);
        GuideData.instance.SaveData();
    }


    //===================GM=====================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    public delegate void DelOnStep(ED_Guide e);
}
