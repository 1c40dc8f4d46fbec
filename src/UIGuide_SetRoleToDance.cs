/*
 * Guides the player to place a role into a PvP slot: open the slot's replace window, pick a role,
 * then press the button that returns to PvP. If the DancerTrain flow is running, the guide waits
 * for that flow to exit first. Each step clones its target with CreateAndGuide and is advanced by
 * a UIPvpPanel static event followed by a 0.4 second delay. The guide finishes when Pos3 of the
 * PVP data changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_SetRoleToDance : UIGuide_Base {

    private GameObject goSlot;
    protected GameObject goRole;
    private GameObject goBtnToPvp;
    
    public override ED_Guide GuideType() {
        return ED_Guide.SetRoleToDance;
    }

    protected override void OnShow() {
        if (!BattleFlow.IsFlow(BattleFlowType.DancerTrain)) {
            ToShow();
            return;
        }
        // Only the exit event is watched, so the guide waits until DancerTrain exits no matter
        // which flow comes next.
        BattleFlow.eventOnFlowExit += OnExit;
    }

    private void OnExit(BattleFlowType tp) {
        if (tp == BattleFlowType.DancerTrain) {
            BattleFlow.eventOnFlowExit -= OnExit;
            ToShow();
        }
    }

    private void ToShow() {
        ToPvpPanel();
        UIGuideDialogCtrl.instance.ShowDialog(78, Begin);
    }

    private void Begin() {
        UIGuideCtrl.instance.SetCollider(true);
        ToClickSlot();
    }

    private void ToClickSlot() {
        Invoke("InvokeClickSlot", 0.4f);
    }

    private void InvokeClickSlot() {
        var target = UIPvpPanel.instance.GuideSlot();
        goSlot = CreateAndGuide(target).gameObject;
        // The subscription is made after the clone exists, and the handler removes itself, so each
        // event advances the chain once.
        UIPvpPanel.eventOnOpenReplace += OnOpenSelectWindow;
    }

    private void OnOpenSelectWindow() {
        UIPvpPanel.eventOnOpenReplace -= OnOpenSelectWindow;
        goSlot.SetActive(false);
        Invoke("InvokeClickRole", 0.4f);
    }

    private void InvokeClickRole() {
        var target = UIPvpPanel.instance.GuideSelectRole().GuideRole();
        goRole = CreateAndGuide(target).gameObject;
        UIPvpPanel.eventGuideOnOpenRole += OnCurSelectRoleActive;
    }

    private void OnCurSelectRoleActive() {
        UIPvpPanel.eventGuideOnOpenRole -= OnCurSelectRoleActive;
        goRole.SetActive(false);
        Invoke("InvokeToWork", 0.4f);
    }

    private void InvokeToWork() {
        var target = UIPvpPanel.instance.GuideToPvp();
        goBtnToPvp = CreateAndGuide(target);
        ZenveRix.LocalString<PVPData, ED_PvpData>.eventOnValue += OnSelect;
    }

    private void OnSelect(ED_PvpData e, string str) {
        // Other PVP data changes are ignored, and the handler stays attached until Pos3 changes.
        if(e == ED_PvpData.Pos3) {
            UITopInfoCtrl.instance.HideAll();
            goBtnToPvp.SetActive(false);
            animCtrl.Hide();
            ZenveRix.LocalString<PVPData, ED_PvpData>.eventOnValue -= OnSelect;
            SetFinish();
        }
    }

    private void Start() {

    }

    private void OnDestroy() {
        ZenveRix.LocalString<PVPData, ED_PvpData>.eventOnValue -= OnSelect;
        BattleFlow.eventOnFlowExit -= OnExit;
        UIPvpPanel.eventOnOpenReplace -= OnOpenSelectWindow;
        UIPvpPanel.eventGuideOnOpenRole -= OnCurSelectRoleActive;
    }

    #region KMGUI
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
