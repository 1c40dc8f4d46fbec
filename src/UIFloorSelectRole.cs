/*
 * Role picker for one floor: shows the role working there and lists every other owned role as a
 * selectable item. Refresh rebuilds the list from RoleData, SetRoleToWork and BtnWorkOffCur change
 * the floor's assignment, save, redraw and close windows, and BtnOpenSelectItem opens a detail
 * window for one role. The first list item is kept in a static field so guide code can press it
 * through GuideBtnOpenByFloor.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFloorSelectRole : MonoBehaviour
{
    [SerializeField]
    UIRoleItem curWorkItem;
    [SerializeField]
    UIRoleItem prbRoleItem;
    [SerializeField]
    GameObject goWorkOff;

    ModelFloor model;

    [SerializeField]
    GameObject goParent;

    /// <summary>
    /// First entry of the latest refreshed list; static so GuideBtnOpenByFloor can reach it without
    /// an instance.
    /// </summary>
    public static UIRoleItem guideItem;

    [SerializeField]
    UIRoleItem prbSelectItem;

    public delegate void DelOpenRolePanel(UIRoleItem pnl);
    /// <summary>
    /// Raised with the detail window each time BtnOpenSelectItem opens one.
    /// </summary>
    public static DelOpenRolePanel eventOnOpenPanel;

    [SerializeField]
    List<UIRoleItem> curList = new List<UIRoleItem>();

    /// <summary>
    /// Floor item that opened this picker; told through EventOnWorkOn once a role is assigned.
    /// </summary>
    internal UIFloorItem uiFloorItemByRefresh;

    [ZenveRix.DisableEdit]
    public bool isCloseAllByWorkOff = false;

    // Use this for initialization
    void Start ()
    {
        // The template sits inside the panel, so it is hidden here and each clone is activated
        // explicitly in GetItem.
        prbRoleItem.gameObject.SetActive(false);
    }

    public void Refresh()
    {
        Refresh(model);
    }

    public void Refresh(ModelFloor m)
    {
        model = m;

        // Copying into a new list lets the current worker be removed without touching the
        // owned-role list.
        List<ModelRole> all = new List<ModelRole>();
        KMTools.AddRange<ModelRole>(all, ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles);
        ModelRole r = m.modelRole;
        if(r != null)
        {
            all.Remove(r);
        }

        if (goWorkOff)
        {
            // The work-off control appears only when a role works on this floor.
            goWorkOff.SetActive(r != null);
        }

        curWorkItem.Show(r);

        // Runs to the larger count: 4 candidates and 6 items show items 0 to 3 and hide 4 and 5.
        for (int i = Mathf.Max(all.Count, curList.Count), j = 0; j < i; j++)
        {
            UIRoleItem item = GetItem(j);

            if (j < all.Count)
            {
                item.Show(all[j]);
                // Checking activeSelf first skips redundant SetActive calls.
                if (!item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(true);
                }
            }
            else
            {
                if (item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        if (curList.Count > 0)
        {
            guideItem = curList[0];
        }
    }

    public UIRoleItem GetItem(int index)
    {
        if (index < curList.Count)
        {
            return curList[index];
        }
        else
        {
            UIRoleItem item = KMTools.AddChild<UIRoleItem>(goParent, prbRoleItem);
            item.gameObject.SetActive(true);
            curList.Add(item);
            return GetItem(index);
        }
    }



    public void SetRoleToWork(ModelRole m)
    {        
        // Roles are assigned by floor index, so the model must be one FloorData can find.
        int findex = ZenveRix.LocalString<FloorData, E_Floor>.instance.GetFloorIndex(model);

        ZenveRix.LocalString<RoleData, ED_Role>.instance.SetRoleToFloor(m, findex);
        // Saving before the redraw and the window close keeps the stored assignment in step with
        // what is shown.
        ZenveRix.LocalString<RoleData, ED_Role>.instance.SaveData();

        Refresh(model);

        if (uiFloorItemByRefresh)
        {
            uiFloorItemByRefresh.EventOnWorkOn();
        }

        UITopInfoCtrl.instance.HideWindow(gameObject);
    }

    public void BtnWorkOffCur()
    {
        ModelRole r = model.modelRole;

        if (r == null) return;

        // Floor index -1 unassigns the role; nothing happens when no role works here.
        ZenveRix.LocalString<RoleData, ED_Role>.instance.SetRoleToFloor(r, -1);
        ZenveRix.LocalString<RoleData, ED_Role>.instance.SaveData();

        Refresh();
        if(isCloseAllByWorkOff)
        {
            UIPopupCtrl.instance.HideAllWindow();
        }
        BtnSound.PlayBtnClick();
    }

    public void BtnOpenSelectItem(ModelRole m)
    {
        UIRoleItem temp = UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleItem>(prbSelectItem);
        temp.SetToWorkButton();
        // Back-reference so the detail window can reach this picker.
        temp.pnlFloorSelectRole = this;
        if (temp)
        {
            temp.Show(m);
            // The role already working here gets its work and upgrade buttons hidden; any other
            // role gets the work button.
            if(m == model.modelRole)
            {
                temp.HideWorkNUpgradeButton();
            }
            else
            {
                temp.SetToWorkButton();
            }
        }

        if(eventOnOpenPanel != null)
        {
            eventOnOpenPanel(temp);
        }
    }

    public void BtnClosePanel()
    {
        UIPopWindow.Hide(gameObject);
        BtnSound.PlayBtnCancel();
    }

    public static void GuideBtnOpenByFloor()
    {
        if(guideItem)
        {
            guideItem.BtnRoleItemByUIFloorSelectRole();
        }
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
