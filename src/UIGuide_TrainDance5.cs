/*
 * Runs the last dance training guide. It points at the fifth training entry whenever play is
 * outside training, starting at once or after the current training flow exits. Entering a dancer
 * battle hides the pointer, and entering any other flow brings guiding back. A win resets offline
 * time and offline reward data, saves it, flags the player for upload and finishes the step.
 */
using UnityEngine;

public class UIGuide_TrainDance5 : UIGuide_Base
{
    GameObject go;

    public override ED_Guide GuideType()
    {
        return ED_Guide.TrainDance5;
    }

    void OnDestroy()
    {
        BattleFlow.eventOnDancerFlowFinished -= OnFinish;
        BattleFlow.eventOnFlowEnter -= OnEnter;
        BattleFlow.eventOnFlowExit -= OnExit;
    }

    protected override void OnShow()
    {
        if (!BattleFlow.IsFlow(BattleFlowType.DancerTrain))
        {
            ToShow();
        }
        else
        {
            // Training is already running, so guiding waits until that flow exits.
            BattleFlow.eventOnFlowExit += OnExit;
        }

        // These stay subscribed after a loss, so guiding repeats until a win removes them.
        BattleFlow.eventOnDancerFlowFinished += OnFinish;
        BattleFlow.eventOnFlowEnter += OnEnter;
    }

    void OnExit(BattleFlowType tp)
    {
        if (tp == BattleFlowType.DancerTrain)
        {
            BattleFlow.eventOnFlowExit -= OnExit;
            ToShow();
        }
    }

    void ToShow()
    {
        UIGuideCtrl.instance.SetCollider(true);
        ToPvpPanel();
        Invoke("InvokeShow", 0.2f);
    }

    void ShowTipDialog()
    {
        UIGuideDialogCtrl.instance.ShowDialog(17, InvokeShow);
    }

    void InvokeShow()
    {
        // Creates the pointer once and only reactivates it on later calls.
        if (go == null)
        {
            go = CreateAndGuide(UIPvpPanel.instance.goTrain5);
        }
        else
        {
            go.SetActive(true);
        }
    }

    void OnEnter(BattleFlowType tp)
    {
        // A battle hides the pointer; any other flow runs ToShow again, which reopens the panel
        // and shows the pointer after 0.2 seconds.
        if (tp == BattleFlowType.DancerBattle)
        {
            go.SetActive(false);
        }
        else
        {
            ToShow();
        }
    }

    void OnFinish(bool isWin)
    {
        if (isWin)
        {
            BattleFlow.eventOnFlowEnter -= OnEnter;
            // Stores the current time as OfflineTime and adds the negative of the current
            // OfflineAward; SaveData then writes both changes.
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.OfflineTime, TimeManager.GetCurTime().ToString());
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.OfflineAward, -ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.OfflineAward);
            ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
            BattleFlow.eventOnDancerFlowFinished -= OnFinish;

            // The upload flag is set before SetFinish closes the guide step.
            Singleton<AV_Manager>.instance.needUploadPlayer = true;
            SetFinish();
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
