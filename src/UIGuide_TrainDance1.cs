/*
 * Runs the first dance training guide. It shows a dialog, points at the target of the listener
 * named "PvpBtn", then opens the PvP panel and points at its first training entry. Entering the
 * dancer training flow pauses the game behind a dialog. A win shows a closing dialog and marks the
 * step finished; a loss shows a retry dialog and keeps the game paused until that dialog closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_TrainDance1 : UIGuide_Base
{
    [SerializeField]
    Transform rotPvpBtn;
    UIG_Listener lisPvpBtn;
    UIG_Mono monoPvp;
    UIBtnOpenWindow btn;

    GameObject go;

    public override ED_Guide GuideType()
    {
        return ED_Guide.TrainDance1;
    }

    void OnExit(bool isWin)
    {
        if (isWin)
        {
            BattleFlow.eventOnTrainDanceFlowFinished -= OnExit;
            UIGuideDialogCtrl.instance.ShowDialog(10, null);
            SetFinish();
        }
        else
        {
            int tips = 9;
            // After a loss the handler stays subscribed, so each lost attempt comes here again and
            // raises LoseCount.
            UITrainCtrl.LoseCount++;
            Flow_DanceTrain.isWinBySkip = true;

            tips = 182;
            UIGuideDialogCtrl.instance.ShowDialog(tips, Continue);

            // The game stays paused until the dialog's callback, Continue, sets timeScale back to
            // 1.
            Time.timeScale = 0f;
        }
    }

    protected void ShowGuide()
    {
        // Needs a UIG_Listener registered as "PvpBtn"; if there is none, Get returns null and the
        // next line throws.
        lisPvpBtn = UIG_Listener.Get("PvpBtn");
        monoPvp = lisPvpBtn.target;

        UIG_Mono go = CreateAndGuide<UIG_Mono>(monoPvp);
        animCtrl.SetRot(rotPvpBtn.rotation);
        btn = go.gameObject.GetComponent<UIBtnOpenWindow>();
        // The first press runs OnDanceButtonActive, which then removes every listener on this
        // button.
        btn.operations.AddListener(OnDanceButtonActive);
    }

    void OnDanceButtonActive()
    {
        animCtrl.Hide();
        InvokeClickSlot();
        btn.gameObject.SetActive(false);
        btn.operations.RemoveAllListeners();
    }

    protected override void OnShow()
    {
        UITrainCtrl.LoseCount = 0;
        UIGuideCtrl.instance.SetCollider(true);
        UIGuideDialogCtrl.instance.ShowDialog(101, ShowGuide);
    }

    void InvokeClickSlot()
    {
        // Both battle events are subscribed only after the button press; OnDestroy removes them in
        // either case.
        BattleFlow.eventOnTrainDanceFlowFinished += OnExit;
        BattleFlow.eventOnFlowEnter += OnEnter;
        ToPvpPanel();
        // Invoke uses scaled time, so it fires only while timeScale is above 0.
        Invoke("InvokeShow", 0.2f);
    }

    void OnDestroy()
    {
        // Unsubscribes whether active or not, so an inactive object keeps no event handlers.
        BattleFlow.eventOnTrainDanceFlowFinished -= OnExit;
        BattleFlow.eventOnFlowEnter -= OnEnter;
    }

    void InvokeShow()
    {
        UIGuideDialogCtrl.instance.ShowDialog(79, GuideClick);
    }

    void GuideClick()
    {
        go = CreateAndGuide(UIPvpPanel.instance.goTrain1);
    }

    void OnEnter(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerTrain)
        {
            animCtrl.Hide();
            BattleFlow.eventOnFlowEnter -= OnEnter;
            // Relies on GuideClick, which runs when dialog 79 closes, having set go before this
            // flow starts.
            go.SetActive(false);
            UIGuideDialogCtrl.instance.ShowDialog(8, Continue);
            Time.timeScale = 0f;
        }
    }

    void Continue()
    {
        Time.timeScale = 1f;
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
