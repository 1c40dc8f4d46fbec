/*
 * Runs the second dance training guide. Outside the dancer training flow, it opens the PvP panel,
 * points at the second training entry and waits for the flow to start. Inside that flow, it waits
 * for the training's next button instead. Both paths then pause the game with tip dialog 11. A win
 * shows a closing dialog and marks the step done, a loss shows a retry dialog, and either dialog
 * restores time when it closes.
 */
using UnityEngine;

public class UIGuide_TrainDance2 : UIGuide_Base
{
    GameObject go;

    public override ED_Guide GuideType()
    {
        return ED_Guide.TrainDance2;
    }

    void OnExit(bool isWin)
    {
        if (isWin)
        {
            BattleFlow.eventOnTrainDanceFlowFinished -= OnExit;
            UIGuideDialogCtrl.instance.ShowDialog(12, Begin);
            SetFinish();
        }
        else
        {
            int tips = 9;
            UITrainCtrl.LoseCount++;
            Flow_DanceTrain.isWinBySkip = true;

            tips = 182;
            UIGuideDialogCtrl.instance.ShowDialog(tips, Begin);

            Time.timeScale = 0f;
        }
    }

    void OnDestroy()
    {
        BattleFlow.eventOnTrainDanceFlowFinished -= OnExit;
        BattleFlow.eventOnFlowEnter -= OnEnter;
    }

    protected override void OnShow()
    {
        UITrainCtrl.LoseCount = 0;
        // Subscribed on both paths, so the result is caught whether or not training is already
        // running.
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
            // Training is already running, so the tip waits for the next button rather than a flow
            // change.
            UITrainCtrl.eventOnNext += OnBtnNext;
        }
    }

    void OnBtnNext()
    {
        // Unsubscribes at once, so only the first press schedules the tip; the 0.5 delay is in
        // scaled time.
        Invoke("ShowTipDialog", 0.5f);
        UITrainCtrl.eventOnNext -= OnBtnNext;
    }

    void ShowTipDialog()
    {
        // Time stays at 0 until the dialog's callback, Continue, calls Begin.
        Time.timeScale = 0f;
        UIGuideDialogCtrl.instance.ShowDialog(11, Continue);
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
        go = CreateAndGuide(UIPvpPanel.instance.goTrain2);
    }

    void OnEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerTrain)
        {
            ShowTipDialog();
            BattleFlow.eventOnFlowEnter -= OnEnter;
            // go was set by InvokeShow 0.2 seconds after OnShow opened the panel.
            go.SetActive(false);
        }
    }

    #region

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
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
