/*
 * Walks the player through placing a role on the first floor in three taps: the add button on the
 * floor view, entry 0 in the role selection window, then that role's work button. Each window
 * announces itself through a static event and gets a UIG_Mono so that its later activation changes
 * are reported. The flags isActiveFloorSelect and isActiveRolePanel decide which single overlay
 * button RefreshShow places. The step ends when a role move leaves floor 0 with a model role.
 */
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide_SetRoleToFloor : UIGuide_Base
{
    /// <summary>
    /// Overlay buttons that RefreshShow moves onto the real controls; each one hides itself through
    /// the callback passed to Init.
    /// </summary>
    public UIG_ClickButton btnAdd;
    public UIG_ClickButton btnRole;
    public UIG_ClickButton btnToWork;
    private UIFloorSelectRole pnlSelect;
    private UIRoleItem pnlRole;

    private UIG_Mono monoFloorSelect;
    private UIG_Mono monoRole;

    private bool isActiveFloorSelect;
    private bool isActiveRolePanel;

    /// <summary>
    /// Zero means not yet read; the work button's position is read from the role panel once and
    /// reused after that.
    /// </summary>
    private Vector3 workPos = Vector3.zero;

    public UIGuide_SetRoleToFloor()
    {
    }

    private UIAchievementCtrl achCtrl
    {
        get
        {
            return UIGuide_TakeAchAward.achCtrl;
        }
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.SetRoleToFloor;
    }

    protected override void OnShow()
    {
        UIGuideDialogCtrl.instance.ShowDialog(111, InvokeShow);
        // Subscribed before the dialog closes, so a role placed while the dialog is open still
        // finishes the step.
        RoleData.eventOnRolePos += SetPos;
    }

    private void OnDestroy()
    {
        RoleData.eventOnRolePos -= SetPos;
        FloorViewCtrl.eventOnOpenRole -= OnOpenSelectWindow;
        UIFloorSelectRole.eventOnOpenPanel -= OnOpenRoleWindow;
    }

    private void InvokeShow()
    {
        FloorViewCtrl.eventOnOpenRole += OnOpenSelectWindow;
        UIGuideCtrl.instance.SetCollider(true);
        // Starts with neither window open, so RefreshShow places the add button.
        OnFloorSelectWindowActive(false);
    }

    private void OnOpenSelectWindow(UIFloorSelectRole target)
    {
        this.pnlSelect = target;
        this.monoFloorSelect = target.gameObject.AddComponent<UIG_Mono>();
        // Handled once; after this, the window's show and hide are reported through the attached
        // UIG_Mono.
        FloorViewCtrl.eventOnOpenRole -= OnOpenSelectWindow;
        monoFloorSelect.eventOnActive += OnFloorSelectWindowActive;

        UIFloorSelectRole.eventOnOpenPanel += OnOpenRoleWindow;
        // Together with the 0.25 s Invoke in OnFloorSelectWindowActive, the role button is
        // positioned about 0.5 s after the window opens.
        Invoke("InvokeFloorWindow", 0.25f);
    }

    private void OnOpenRoleWindow(UIRoleItem pnl)
    {
        this.pnlRole = pnl;
        UIFloorSelectRole.eventOnOpenPanel -= OnOpenRoleWindow;
        monoRole = pnl.gameObject.AddComponent<UIG_Mono>();
        monoRole.eventOnActive += OnRoleWindowActive;
        Invoke("InvokeSetWindow", 0.25f);
    }

    private void InvokeFloorWindow()
    {
        OnFloorSelectWindowActive(true);
    }

    private void OnFloorSelectWindowActive(bool isActive)
    {
        // Opening a window refreshes after a delay; closing refreshes at once, so the add button
        // comes back immediately.
        isActiveFloorSelect = isActive;
        if (isActiveFloorSelect)
        {
            Invoke("RefreshShow", 0.25f);
        }
        else
        {
            RefreshShow();
        }
    }

    private void InvokeSetWindow()
    {
        OnRoleWindowActive(true);
    }

    private void OnRoleWindowActive(bool isActive)
    {
        isActiveRolePanel = isActive;
        RefreshShow();
    }

    private void RefreshShow()
    {
        // The role panel wins over the selection window, and the selection window wins over the
        // floor view; for example, with both windows active only btnToWork is shown.
        if (isActiveRolePanel)
        {
            if (workPos == Vector3.zero)
            {
                workPos = pnlRole.GuideToWorkButton().position;
            }
            btnToWork.transform.position = workPos;
            btnToWork.gameObject.SetActive(true);
            btnToWork.Init(HideBtnToWork, 0f);
        }
        else if (isActiveFloorSelect)
        {
            btnRole.transform.position = pnlSelect.GetItem(0).transform.position;
            btnRole.gameObject.SetActive(true);
            btnRole.Init(HideBtnRole, 0f);
        }
        else
        {
            btnAdd.transform.position = FloorViewCtrl.instance.GuideGetSetRole().position;
            btnAdd.gameObject.SetActive(true);
            btnAdd.Init(HideAdd, 0f);
        }
    }

    private void HideAdd()
    {
        btnAdd.gameObject.SetActive(false);
    }

    private void HideBtnRole()
    {
        btnRole.gameObject.SetActive(false);
    }

    private void HideBtnToWork()
    {
        btnToWork.gameObject.SetActive(false);
    }

    private void SetPos(int preIndex, int curIndex, ModelRole model)
    {
        // Runs on every role move, but the step ends only once floor 0 has a role. monoFloorSelect
        // and monoRole are checked because either window may never have opened.
        if (LocalString<FloorData, E_Floor>.instance.GetFloor(0).modelRole != null)
        {
            SetFinish();
            RoleData.eventOnRolePos -= SetPos;
            if (monoFloorSelect)
            {
                monoFloorSelect.eventOnActive -= OnFloorSelectWindowActive;
            }
            if (monoRole)
            {
                monoRole.eventOnActive -= OnRoleWindowActive;
            }
        }
    }

    public void BtnClickAdd()
    {
        FloorViewCtrl.instance.GuideClickBtnOpenSelectRole();
    }

    public void BtnClickRole()
    {
        UIFloorSelectRole.GuideBtnOpenByFloor();
    }

    public void BtnClickWork()
    {
        if(pnlRole)
        {
            pnlRole.BtnSelectByUIFloorSelectRole();
        }
    }

    private void Start()
    {
    }

    private void Update()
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
