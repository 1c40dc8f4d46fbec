/*
 * Runs the fourth dance training guide with the fourth training entry and tip dialog 15. It either
 * points at that entry and waits for the training flow, or it waits for the next button if
 * training is already running. It then pauses the game behind the tip. A win shows dialog 16 and
 * finishes the step, and a loss shows a retry dialog.
 */
using UnityEngine;

public class UIGuide_TrainDance4 : UIGuide_Base
{
    GameObject go;

    public override ED_Guide GuideType()
    {
        return ED_Guide.TrainDance4;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnTrainDanceFlowFinished -= OnExit;
        BattleFlow.eventOnFlowEnter -= OnEnter;
    }

    void OnExit(bool isWin)
    {
        if (isWin)
        {
            BattleFlow.eventOnTrainDanceFlowFinished -= OnExit;
            // No callback is passed, so closing this dialog leaves timeScale as it is.
            UIGuideDialogCtrl.instance.ShowDialog(16, null);
            SetFinish();
        }
        else
        {
            int tips = 9;
            UITrainCtrl.LoseCount++;
            Flow_DanceTrain.isWinBySkip = true;

            // In this guide a loss shows dialog id 9, and time resumes only when that dialog
            // closes.
            UIGuideDialogCtrl.instance.ShowDialog(tips, Begin);

            Time.timeScale = 0f;
        }
    }

    protected override void OnShow()
    {
        UITrainCtrl.LoseCount = 0;
        BattleFlow.eventOnTrainDanceFlowFinished += OnExit;
        if (!BattleFlow.IsFlow(BattleFlowType.DancerTrain))
        {
            UIGuideCtrl.instance.SetCollider(true);
            BattleFlow.eventOnFlowEnter += OnEnter;
            ToPvpPanel();
            Invoke("InvokeShow", 0.2f);
        }
        else
        {
            // Unlike the outside path, this one leaves the guide collider unchanged.
            UITrainCtrl.eventOnNext += OnBtnNext;
        }
    }

    void OnBtnNext()
    {
        Invoke("ShowTipDialog", 0.5f);
        UITrainCtrl.eventOnNext -= OnBtnNext;
    }

    void ShowTipDialog()
    {
        Time.timeScale = 0f;
        UIGuideDialogCtrl.instance.ShowDialog(15, Continue);
    }

    void Continue()
    {
        Begin();
    }

    void Begin()
    {
        Time.timeScale = 1f;
    }

    void InvokeShow()
    {
        go = CreateAndGuide(UIPvpPanel.instance.goTrain4);
    }

    void OnEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerTrain)
        {
            BattleFlow.eventOnFlowEnter -= OnEnter;
            go.SetActive(false);
            // Also hides the pointer animation before the tip dialog pauses the game.
            animCtrl.Hide();
            ShowTipDialog();
        }
    }

    #region

    // Use this for initialization
    void Start()
    {

    }


    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
