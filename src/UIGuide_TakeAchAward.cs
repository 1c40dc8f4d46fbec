/*
 * Guides the player to claim an achievement reward. After dialog 4, an overlay made from the
 * "Achievement" button is placed over it. Opening the window through that overlay calls
 * GuideMoveToRole and adds a clickable overlay of the guided item. Finishing depends only on
 * achievement 500022 having a step above zero. The opened window, its UIG_Mono and its
 * UIAchievementCtrl go into static fields, which UIGuide_SetRoleToFloor also reads.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_TakeAchAward : UIGuide_Base
{
    public static UIG_Mono mono;
    private UIG_Listener lis;
    private GameObject goCreateButton;
    public static GameObject goCreateAchievement;
    private bool isButtonActive;
    private UIBtnOpenWindow btnTarget;
    public static UIAchievementCtrl achCtrl;
    private UIAchieveItem ach;

    public UIGuide_TakeAchAward()
    {
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.TakeAchAward;
    }

    protected override void OnShow()
    {
        UIGuideDialogCtrl.instance.ShowDialog(4, Begin);
    }

    private void Begin()
    {
        AchievementData.eventOnTakeAward += OnTakeAward;
        lis = UIG_Listener.Get("Achievement");
        lis.target.eventOnActive += OnButtonActive;
        // Covers the case where the button is already active when the guide begins.
        OnButtonActive(lis.target.gameObject.activeInHierarchy);
        UIGuideCtrl.instance.SetCollider(true);
        // Checked right away, so an award that was already taken finishes the step without waiting
        // for an event.
        OnTakeAward();
    }

    private void OnDestroy()
    {
        AchievementData.eventOnTakeAward -= OnTakeAward;
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIGuideCtrl.instance.SetCollider(false);
    }

    private void OnButtonActive(bool isActive)
    {
        isButtonActive = isActive;
        if (isButtonActive)
        {
            goCreateButton = base.gameObject.AddGameObj(lis.target.gameObject, true);
            goCreateButton.transform.position = lis.target.transform.position;
            btnTarget = goCreateButton.GetComponent<UIBtnOpenWindow>();
            // The guide continues once the player opens the window through this overlay.
            btnTarget.operations.AddListener(OnOpenWindow);
            animCtrl.SetPos(goCreateButton.transform.position);
            animCtrl.SetRot(Quaternion.identity);
            animCtrl.PlayePoint();
        }
    }

    private void OnOpenWindow()
    {
        goCreateButton.SetActive(false);
        Invoke("InvokeMove", 0.1f);
    }

    private void InvokeMove()
    {
        // Read 0.1 s after the click, once the overlay's pnlWindow refers to the opened window.
        goCreateAchievement = btnTarget.pnlWindow;
        mono = goCreateAchievement.AddComponent<UIG_Mono>();
        achCtrl = goCreateAchievement.GetComponent<UIAchievementCtrl>();
        achCtrl.GuideMoveToRole();
        Invoke("SetAchPos", 0.4f);
    }

    [ContextMenu("设置坐标")]
    private void SetAchPos()
    {
        ach = base.gameObject.AddChild<UIAchieveItem>(achCtrl.GuideItem(), true);
        Button button = ach.GetComponent<Button>();
        // The overlay's Button is removed at once and replaced by a new one, so its only click
        // action is BtnGet on the real item.
        DestroyImmediate(button);
        button = ach.gameObject.AddComponent<Button>();
        button.onClick.AddListener(achCtrl.GuideItem().BtnGet);
        ach.transform.position = achCtrl.GuideItem().transform.position;
        Image image = ach.GetComponent<Image>();
        image.color = new Color(79f / 255f, 139f / 255f, 154f / 255f);
        // The pointer is placed on the item overlay the same way it was placed on the button
        // overlay.
        animCtrl.SetPos(ach.transform.position);
        animCtrl.SetRot(Quaternion.identity);
        animCtrl.PlayePoint();
    }

    private void OnTakeAward()
    {
        if (LocalListString<AchievementData, E_AchievementData>.instance.GetStep(500022) > 0)
        {
            AchievementData.eventOnTakeAward -= OnTakeAward;
            lis.target.eventOnActive -= OnButtonActive;
            SetFinish();
        }
    }

    private void Start()
    {
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", base.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", base.gameObject);
    }
}
