/*
 * Guides the player to open the achievement window and take one achievement's award. It clones the
 * Achievement button whenever that button becomes active and opens the window through the clone.
 * It then calls GuideMoveToAction on the window and overlays a clone of the window's second guide
 * item, whose new Button calls BtnGet on the original item. The window, its UIAchievementCtrl and
 * a UIG_Mono added to it are kept in static fields for the next guide. The guide finishes on a
 * take-award event once step 500023 of the achievement data is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_TakeAchAction : UIGuide_Base {

    public static UIG_Mono mono;

    private UIG_Listener lisAch;
    private GameObject goCreateButton;

    public static GameObject goCreateAchievement;
    private bool isButtonActive;

    private UIBtnOpenWindow btnTarget;

    public static UIAchievementCtrl achCtrl;
    private UIAchieveItem ach;

    public override ED_Guide GuideType() {
        return ED_Guide.TakeAchAction;
    }

    protected override void OnShow() {
        UIGuideCtrl.instance.SetCollider(true);
        ShowGuide();
    }

    protected void ShowGuide() {
        ToPvpPanel();
        Invoke("InvokeBeginGuide", 0.2f);
    }

    private void InvokeBeginGuide() {
        AchievementData.eventOnTakeAward += OnTakeAward;

        lisAch = UIG_Listener.Get("Achievement");
        lisAch.target.eventOnActive += OnButtonActive;
        // This is called once with the current state, so a button that is already active is cloned
        // at once; each later activation clones it again.
        OnButtonActive(lisAch.target.gameObject.activeInHierarchy);
    }

    private void OnDestroy() {
        AchievementData.eventOnTakeAward -= OnTakeAward;
    }

    private void OnButtonActive(bool isActive) {
        isButtonActive = isActive;
        if (isButtonActive) {
            goCreateButton = KMTools.AddGameObj(gameObject, lisAch.target.gameObject, true, false);
            goCreateButton.transform.position = lisAch.target.transform.position;

            btnTarget = goCreateButton.GetComponent<UIBtnOpenWindow>();
            btnTarget.operations.AddListener(OnOpenWindow);

            animCtrl.SetPos(goCreateButton.transform.position);
            animCtrl.SetRot(Quaternion.identity);
            animCtrl.PlayePoint();
        }
    }

    private void InvokeSetColor() {
        Image img = goCreateButton.GetComponent<Image>();
        img.color = new Color(79/255f, 139/255f, 154/255f);
        Debug.Log(img.color, img);
    }

    private void OnOpenWindow() {
        goCreateButton.SetActive(false);
        Invoke("InvokeMove", 0.1f);
    }

    private void InvokeMove() {
        goCreateAchievement = btnTarget.pnlWindow;
        mono = goCreateAchievement.AddComponent<UIG_Mono>();
        achCtrl = goCreateAchievement.GetComponent<UIAchievementCtrl>();
        achCtrl.GuideMoveToAction();

        Invoke("SetAchPos", 0.4f);
    }

    [ContextMenu("设置坐标")]
    private void SetAchPos() {
        // DestroyImmediate is used rather than Destroy so that the copied Button is gone before
        // AddComponent adds a new one to the same object. The new Button's click therefore goes to
        // BtnGet on the original item.
        ach = KMTools.AddChild<UIAchieveItem>(gameObject, achCtrl.GuideItem2(), true, false);

        Button bt = ach.GetComponent<Button>();
        DestroyImmediate(bt);

        bt = ach.gameObject.AddComponent<Button>();
        bt.onClick.AddListener(achCtrl.GuideItem2().BtnGet);

        ach.transform.position = achCtrl.GuideItem2().transform.position;
        Image img = ach.GetComponent<Image>();
        img.color = new Color(79 / 255f, 139 / 255f, 154 / 255f);

        animCtrl.SetPos(ach.transform.position);
        animCtrl.SetRot(Quaternion.identity);
        animCtrl.PlayePoint();
    }

    private void OnTakeAward() {
        // Awards taken while step 500023 is still zero or below leave the handler attached and are
        // ignored.
        if(ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.GetStep(500023) > 0) {
            AchievementData.eventOnTakeAward -= OnTakeAward;
            lisAch.target.eventOnActive -= OnButtonActive;
            SetFinish();
        }
    }

    #region KMGUI
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------",gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion
}
