/*
 * Switches between a floor list tab and a role list tab, toggling the matching highlight objects.
 * Each time a tab is opened, its list is refilled from saved data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRoleNFloorPanel : MonoBehaviour
{
    [SerializeField]
    UIFloorList uiFloorList;

    [SerializeField]
    UIRoleList uiRoleList;

    [SerializeField]
    GameObject goFloorSelect;

    [SerializeField]
    GameObject goRoleSelect;

    void Start()
    {
    }

    public void BtnOpenRoleList()
    {
        goFloorSelect.SetActive(false);
        goRoleSelect.SetActive(true);
        uiFloorList.gameObject.SetActive(false);
        uiRoleList.gameObject.SetActive(true);
        List<ModelRole> ms = ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles;
        // No floor index is passed, so UIRoleList uses its default of -1 as the value it matches
        // each role's attribution against.
        uiRoleList.Refresh(ms);
    }

    public void BtnOpenFloorList()
    {
        goFloorSelect.SetActive(true);
        goRoleSelect.SetActive(false);
        uiFloorList.gameObject.SetActive(true);
        uiRoleList.gameObject.SetActive(false);
        // Only unlocked floors are listed.
        List<ModelFloor> ms = ZenveRix.LocalString<FloorData, E_Floor>.instance.GetUnlockFloors();
        uiFloorList.Refresh(ms);
    }


    #region 调试
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion 调试
}
