/*
 * Teaches giving up a boss fight. It leaves a repeat stage if one is running, and it calls
 * EnemyManager.SetEnemyHpByGuide when the timed boss flow starts. At half time it pauses the game,
 * shows a dialog and points at a copy of the exit button. Clicking exit raises UILevelInfo's
 * event, which resumes time, removes the three subscriptions and finishes the step.
 */
using UnityEngine;

//进入BOSS关后放弃的一键提示
public class UIGuide_GiveUp : UIGuide_Base
{
    UIG_ClickButton target = null;
    // Use this for initialization
    void Start()
    {

    }


    protected override void OnShow()
    {
        BattleFlow.eventOnFlowEnter += OnFlowEnter;
        UILevelInfo.eventOnClickExit += OnGiveUp;
        BattleFlow.eventOnFlowTime += TimeCount;
        // Exits only when no popup is open and the current flow is NormalRepeatStage.
        if (!UIPopupCtrl.HasPanel() && BattleFlow.IsFlow(BattleFlowType.NormalRepeatStage))
        {
            BattleFlow.ExitCurrentFlow();
        }
    }

    private void OnDestroy()
    {
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
        UILevelInfo.eventOnClickExit -= OnGiveUp;
        BattleFlow.eventOnFlowTime -= TimeCount;
    }

    void OnFlowEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.BossInTime)
        {
            EnemyManager.instance.SetEnemyHpByGuide();
        }
    }

    void TimeCount(float cur, float max)
    {
        
        if (BattleFlow.IsFlow(BattleFlowType.BossInTime))
        {
            if (!UIPVPFindEnemy.IsOpenFind)
            {
                // With max 60, this fires once cur is at or below 30. The timeScale check keeps it
                // from firing again while the game is paused.
                if (cur <= max / 2)
                {
                    if (Time.timeScale != 0)
                    {
                        Time.timeScale = 0;
                        UIGuideDialogCtrl.instance.ShowDialog(141, GuideBtn);
                        UIPopupCtrl.instance.HideAllWindow();
                        UITopInfoCtrl.instance.HideAll();
                    }
                    
                }
            }
            
        }
    }

    void GuideBtn()
    {
        GameObject go = KMFindObj.GetObj("btnExit");
        // The copied exit button gets a click handler, and clicking it hides the copy.
        target = CreateAndGuide(go).AddComponent<UIG_ClickButton>();
        target.Init(OnClick, 145);
    }

    void OnClick()
    {
        target.gameObject.SetActive(false);
    }

    void OnGiveUp()
    {
        // TimeCount stopped time at 0, so it is restored before the step finishes.
        Time.timeScale = 1;
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
        UILevelInfo.eventOnClickExit -= OnGiveUp;
        BattleFlow.eventOnFlowTime -= TimeCount;
        animCtrl.Hide();
        SetFinish();
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.GiveUp;
    }
}
