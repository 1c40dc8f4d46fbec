/*
 * Walks the player through opening the mission window and then closing it, as a chain of dialog
 * callbacks and button clicks. If the DancerTrain battle flow is running when the guide shows, it
 * waits until that flow exits or a flow other than DancerBattle enters, then starts. Each step
 * clones its target button through CreateAndGuide, and a click on the clone advances to the next
 * step; goMission holds each clone in turn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGuide_NewMission : UIGuide_Base
{
    private GameObject goMission;

    public override ED_Guide GuideType() {
        return ED_Guide.NewMission;
    }

    protected override void OnShow() {
        if(!BattleFlow.IsFlow(BattleFlowType.DancerTrain)) {
            ToShow();
            return;
        }
        // Both handlers stay attached until either one fires, and that one removes both, so ToShow
        // runs once.
        BattleFlow.eventOnFlowExit += OnExit;
        BattleFlow.eventOnFlowEnter += OnEnter;
    }

    private void OnDestroy() {
        BattleFlow.eventOnFlowExit -= OnExit;
        BattleFlow.eventOnFlowEnter -= OnEnter;
    }

    private void OnExit(BattleFlowType tp) {
        if(tp == BattleFlowType.DancerTrain) {
            BattleFlow.eventOnFlowExit -= OnExit;
            BattleFlow.eventOnFlowEnter -= OnEnter;
            ToShow();
        }
    }

    private void OnEnter(BattleFlowType tp) {
        if (tp != BattleFlowType.DancerBattle) {
            ToShow();
            BattleFlow.eventOnFlowExit -= OnExit;
            BattleFlow.eventOnFlowEnter -= OnEnter;
        }
    }

    private void ToShow() {
        ToPvpPanel();
        UIGuideDialogCtrl.instance.ShowDialog(301, GuideToBtnMission);
    }

    private void GuideToBtnMission() {
        GameObject target = UIG_Listener.Get("BtnMission").target.gameObject;
        goMission = CreateAndGuide(target);
        goMission.GetComponent<UIBtnOpenWindow>().operations.AddListener(GuideToMission);
        UIGuideCtrl.instance.SetCollider(true);
    }

    private void GuideToMission() {
        // The mission clone is hidden here, before GuideClose overwrites goMission with the
        // close-button clone.
        UIGuideCtrl.instance.SetCollider(false);
        goMission.SetActive(false);
        animCtrl.Hide();
        UIGuideDialogCtrl.instance.ShowDialog(302, GuideClose);
    }

    private void GuideClose() {
        GameObject target = UIG_Listener.Get("BtnMissionClose").target.gameObject;
        goMission = CreateAndGuide(target);
        goMission.GetComponent<Button>().onClick.AddListener(CloseFinish);
    }

    private void CloseFinish() {
        goMission.SetActive(false);
        SetFinish();
    }
}
