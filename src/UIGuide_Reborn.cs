/*
 * Guides the player into the reborn flow after a boss flow is won. It first opens the Reborn
 * system if it is not yet open, then points in turn at the reborn button, the reborn button inside
 * the opened panel, and the confirm button from UITipManager. Each target is cloned onto this
 * guide's object with KMTools.AddGameObj, placed over the original, and the pointer animation
 * moves onto it. Static events drive each step; each is subscribed just before its step and
 * removed when it fires, and OnDestroy removes any that are still attached.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_Reborn : UIGuide_Base {

    [SerializeField] private Transform traRot;
    [SerializeField] private Transform traRot2;

    private bool canShow;
    private bool isEnableUpdate;

    private GameObject goCreateButton;
    private UIBtnOpenWindow btnTarget;

    private UIG_Listener lis;

    private GameObject goPanel;
    private UIRebornPanel pnlReborn;
    private GameObject goButtonReborn;

    private GameObject goBtnOk;

    public override ED_Guide GuideType() {
        return ED_Guide.Reborn;
    }

    protected override void OnShow() {
        BattleFlow.eventOnBossFlowFinished += OnBossFinish;
        canShow = false;
        // Update does nothing until SetEnable runs 0.2 seconds later, and canShow stays false
        // until a won boss flow sets it.
        Invoke("SetEnable", 0.2f);
    }

    private void OnBossFinish(bool isWin) {
        // A lost boss flow leaves the handler attached, so the guide keeps waiting for a win.
        if (isWin) {
            canShow = true;
            BattleFlow.eventOnBossFlowFinished -= OnBossFinish;
        }
    }

    private void SetEnable() {
        isEnableUpdate = true;
        Check();
    }



    private void Check() {
    }

    private void Update() {
        if (!isEnableUpdate) return;
        // The check runs only on every fifth frame and only when IsNoPanel is true. Both flags are
        // cleared after the dialog is shown, so this block runs once.
        if (canShow && Time.frameCount % 5 == 0 && IsNoPanel()) {
            UITopInfoCtrl.instance.HideAll();
            if(!ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.IsOpen(ED_GameSystem.Reborn)) {
                ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.OpenSystem(ED_GameSystem.Reborn);
                ZenveRix.LocalInt<GameSystemData, ED_GameSystem>.instance.SaveData();
            }
            UIGuideCtrl.instance.SetCollider(true);
            UIGuideDialogCtrl.instance.ShowDialog(171, GuideToReborn);
            isEnableUpdate = false;
            canShow = false;

        }
    }

    private void GuideToReborn() {
        lis = UIG_Listener.Get("RebornBtn");
        goCreateButton = KMTools.AddGameObj(gameObject, lis.target.gameObject, true, false);
        goCreateButton.transform.position = lis.target.transform.position;

        btnTarget = goCreateButton.GetComponent<UIBtnOpenWindow>();
        btnTarget.operations.AddListener(OnOpenWindow);

        Vector3 pos = lis.transform.position;
        animCtrl.SetPos(pos);
        animCtrl.SetRot(traRot.rotation);
        animCtrl.PlayePoint();
    }

    private void DialogFinish() {
        InvokeShowClick();
    }

    private void OnOpenWindow() {
        Debug.Log("点击了打开面板");
        goCreateButton.SetActive(false);
        animCtrl.Hide();
        
        UIGuideDialogCtrl.instance.ShowDialog(50, DialogFinish);
    }

    private void InvokeShowClick() {
        // btnTarget is set in GuideToReborn, so this step depends on the earlier steps having run
        // in order.
        goPanel = btnTarget.pnlWindow;
        pnlReborn = goPanel.GetComponent<UIRebornPanel>();

        Vector3 pos = pnlReborn.goButtonReborn.transform.position;
        goButtonReborn = KMTools.AddGameObj(gameObject, pnlReborn.goButtonReborn, true, false);
        goButtonReborn.transform.position = pos;

        animCtrl.SetPos(pos);
        animCtrl.SetRot(traRot2.rotation);
        animCtrl.PlayePoint();

        UIRebornPanel.eventOnBtnReborn += OnBtnReborn;
    }

    private void OnBtnReborn() {
        Debug.Log("点击了融资按钮");
        goButtonReborn.SetActive(false);
        UIRebornPanel.eventOnBtnReborn -= OnBtnReborn;
        RebornManager.eventOnReborn += OnReborn;
        UIGuideCtrl.instance.SetCollAphla(40);
        // InvokeGuideBtnReborn waits 0.3 seconds before it reads the confirm button from
        // UITipManager and clones it.
        Invoke("InvokeGuideBtnReborn", 0.3f);
    }

    private void InvokeGuideBtnReborn() {
        GameObject go = UITipManager.instance.GetRebornBtn();
        goBtnOk = KMTools.AddGameObj(gameObject, go, true, false);

        Vector3 pos = go.transform.position;
        goBtnOk.transform.position = pos;

        animCtrl.SetPos(pos);
        animCtrl.PlayePoint();
    }

    private void OnReborn() {
        Debug.Log("点击了确认按钮，完成引导");
        goBtnOk.SetActive(false);
        RebornManager.eventOnReborn -= OnReborn;
        SetFinish();
    }

    private void OnDestroy() {
        UIRebornPanel.eventOnBtnReborn -= OnBtnReborn;
        BattleFlow.eventOnBossFlowFinished -= OnBossFinish;
        RebornManager.eventOnReborn -= OnReborn;
    }
}
