/*
 * Runs the third dance training guide in the same way as the second, with its own dialogs and the
 * third training entry. Outside the training flow it points at that entry and waits for the flow
 * to start; inside the flow it waits for the next button. Either way it then pauses the game
 * behind tip dialog 13. The training result chooses between a closing dialog that finishes the
 * step and a retry dialog.
 */
using UnityEngine;

public class UIGuide_TrainDance3 : UIGuide_Base
{
    GameObject go;

    public override ED_Guide GuideType()
    {
        return ED_Guide.TrainDance3;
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
            UIGuideDialogCtrl.instance.ShowDialog(14, Begin);
            SetFinish();
        }
        else
        {
            UITrainCtrl.LoseCount++;
            Flow_DanceTrain.isWinBySkip = true;

            int tips = 9;
            // The flag was set just above, so dialog 182 is the one shown.
            if (Flow_DanceTrain.isWinBySkip)
                tips = 182;
            UIGuideDialogCtrl.instance.ShowDialog(tips, Begin);

            // The game stays paused until the dialog's callback, Begin, restores timeScale 1.
            Time.timeScale = 0f;
        }
    }

    protected override void OnShow()
    {
        UITrainCtrl.LoseCount = 0;
        BattleFlow.eventOnTrainDanceFlowFinished += OnExit;
        // Outside training, the pointer appears after 0.2 seconds of scaled time and OnEnter waits
        // for the flow.
        if (!BattleFlow.IsFlow(BattleFlowType.DancerTrain))
        {
            UIGuideCtrl.instance.SetCollider(true);
            BattleFlow.eventOnFlowEnter += OnEnter;
            ToPvpPanel();
            Invoke("InvokeShow", 0.2f);
        }
        else
        {
            UITrainCtrl.eventOnNext += OnBtnNext;
        }
    }

    void OnBtnNext()
    {
        // After 0.5 seconds of scaled time, ShowTipDialog pauses the game and shows dialog 13.
        Invoke("ShowTipDialog", 0.5f);
        UITrainCtrl.eventOnNext -= OnBtnNext;
    }

    void ShowTipDialog()
    {
        Time.timeScale = 0f;
        UIGuideDialogCtrl.instance.ShowDialog(13, Continue);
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
        go = CreateAndGuide(UIPvpPanel.instance.goTrain3);
    }

    void OnEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerTrain)
        {
            BattleFlow.eventOnFlowEnter -= OnEnter;
            // Hides the pointer object before the tip dialog pauses the game.
            go.SetActive(false);

            ShowTipDialog();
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
