/*
 * Guides the player to put an action into a PvP slot, carrying on from the achievement guide
 * through that guide's static achCtrl and mono. It first waits for the achievement box content,
 * and then the achievement window, to become inactive, pointing at the window's close control in
 * the meantime. It then clones the slot, the action item and the current action's button in turn;
 * each later step is started by a UIPvpActionCtrl event followed by a 0.3 second delay. The guide
 * finishes when an eventOnValue for ActionPos1 arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_SetActionToDance : UIGuide_Base {

    /// <summary>
    /// Set in InvokeShow to a UIG_Mono added to the box content. OnBoxActive unsubscribes from it
    /// once the box goes inactive.
    /// </summary>
    public static UIG_Mono monoBox;
    

    private GameObject goAdd;
    private GameObject go2;

    private UIAchievementCtrl achCtrl {
        get { return UIGuide_TakeAchAction.achCtrl; }
    }

    public override ED_Guide GuideType() {
        return ED_Guide.SetActionToDance;
    }

    protected override void OnShow() {
        ToPvpPanel();
        Invoke("InvokeShow", 0.2f);
    }

    private void InvokeShow() {
        if(achCtrl != null) {
            monoBox = achCtrl.pnlBoxContent.gameObject.AddComponent<UIG_Mono>();
            monoBox.eventOnActive += OnBoxActive;
            // This is called once with the current state, so a box that is already inactive moves
            // straight on without waiting for an event.
            OnBoxActive(achCtrl.pnlBoxContent.gameObject.activeSelf);
        }
        else {
            // With no achievement window recorded, the guide goes straight to action selection.
            OnAchActive(false);
        }
    }

    private void OnBoxActive(bool isActive) {
        if (!isActive) {
            monoBox.eventOnActive -= OnBoxActive;

            UIGuide_TakeAchAction.mono.eventOnActive += OnAchActive;
            OnAchActive(true);
        }
    }

    private void OnAchActive(bool isActive) {
        if (!isActive) {
            UIGuideCtrl.instance.SetCollider(true);
            // mono can be null or destroyed at this point, for example when this is reached from
            // InvokeShow with no achCtrl.
            if (UIGuide_TakeAchAction.mono) {
                UIGuide_TakeAchAction.mono.eventOnActive -= OnAchActive;
            }
            
            SelectAction();
        }
        else {
            animCtrl.SetPos(achCtrl.GuideClose().position);
            animCtrl.PlayePoint();
        }
    }

    private void SelectAction() {
        var target = UIPvpActionCtrl.instance.GuideSlot();
        goAdd = CreateAndGuide(target).gameObject;
        UIPvpActionCtrl.eventOnReplace += OnPnlActive;
    }

    private void OnPnlActive() {
        UIPvpActionCtrl.eventOnReplace -= OnPnlActive;
        goAdd.SetActive(false);
        Invoke("InvokeSelAction", 0.3f);
    }

    private void InvokeSelAction() {
        var target = UIPvpActionCtrl.instance.GuideSelAction().GuideItem();
        go2 = CreateAndGuide(target).gameObject;
        UIPvpActionCtrl.eventOnOpenInfo += OnCurActionActive;
    }

    private void OnCurActionActive() {
        UIPvpActionCtrl.eventOnOpenInfo -= OnCurActionActive;
        go2.SetActive(false);
        Invoke("InvokeWork", 0.3f);
    }

    private void InvokeWork() {
        var target = UIPvpActionCtrl.instance.GuideCurAction();
        CreateAndGuide(target.GuideBtn());
        ZenveRix.LocalString<PVPData, ED_PvpData>.eventOnValue += OnValue;
    }

    private void OnValue(ED_PvpData e, string v) {
        if(e == ED_PvpData.ActionPos1) {
            UITopInfoCtrl.instance.HideAll();
            ZenveRix.LocalString<PVPData, ED_PvpData>.eventOnValue -= OnValue;
            SetFinish();
        }
    }

    private void OnDestroy() {
        ZenveRix.LocalString<PVPData, ED_PvpData>.eventOnValue -= OnValue;
        UIPvpActionCtrl.eventOnOpenInfo -= OnCurActionActive;
        UIPvpActionCtrl.eventOnReplace -= OnPnlActive;
    }

    private void Start() {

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
