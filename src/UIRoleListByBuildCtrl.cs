/*
 * Builds the role collection screen out of UIRoleListByBuild blocks and keeps them current. With
 * isOnlyTwo off, Start creates one block for each of buildings 1 to 4 and then building 0, each
 * fed from the role data dictionary. With it on, Start creates an owned-roles block and a sorted
 * block of open roles not yet owned. OnEnable refreshes the blocks once Start has built them and
 * clears the new-role red point. Blocks and card buttons reach this controller through the static
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LeanCloud;

public class UIRoleListByBuildCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; UIRoleListByBuild reads prbRoleItem through it when creating cards.
    /// </summary>
    public static UIRoleListByBuildCtrl instance;
    public UIRoleItem prbRoleItem;
    [SerializeField]
    bool isOnlyTwo;
  
    [SerializeField]
    UIRoleListByBuild prblistByBuild;

    [SerializeField]
    GameObject parentList;

    [SerializeField]
    UIRoleItem prbRoleWindow;


    List<UIRoleListByBuild> curList = new List<UIRoleListByBuild>();

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UIRoleListByBuild uiListByBuild;
        if (!isOnlyTwo)
        {
            var dict = ZenveRix.LocalString<RoleData, ED_Role>.instance.dictBuildToModelRole;
            for (int i = 1; i < 5; i++)
            {
                uiListByBuild = parentList.AddChild(prblistByBuild);
                uiListByBuild.Refresh(i, dict[i]);
                curList.Add(uiListByBuild);
            }
            //最后添加
            uiListByBuild = parentList.AddChild(prblistByBuild);
            // Building 0 is created last, after the blocks for buildings 1 to 4.
            uiListByBuild.Refresh(0, dict[0]);
            curList.Add(uiListByBuild);
        }
        else
        {
            uiListByBuild = parentList.AddChild(prblistByBuild);
            List<ModelRole> ms = ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles;
            uiListByBuild.Refresh(-1, ms);
            curList.Add(uiListByBuild);

            List<ModelRole> ms2 = new List<ModelRole>();
            List<ModelRole> openRoles = ZenveRix.LocalString<RoleData, ED_Role>.instance.openRoles;
            for (int i = 0; i < openRoles.Count; i++)
            {
                if (!openRoles[i].hasRole)
                {
                    ms2.Add(openRoles[i]);
                }
            }
            ms2.Sort(Sort);
            uiListByBuild = parentList.AddChild(prblistByBuild);
            uiListByBuild.Refresh(-2, ms2);
            curList.Add(uiListByBuild);
        }

        isInit = true;
    }
    private bool isInit = false;

    void OnEnable()
    {
        // On first enable, OnEnable runs before Start, so curList is still empty; isInit keeps
        // Refresh from indexing it until Start has built the blocks.
        if (isInit)
            Refresh();

        //进入舞团面板后清除舞团红点
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.RoleNew, 0);
    }

    void OnDisable()
    {
        // The red point is cleared again on leaving, and only here is it saved.
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.RoleNew, 0);
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
    }

    public void Refresh()
    {
        if (isOnlyTwo)
        {
            List<ModelRole> ms = ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles;
            // Two-group mode re-derives the not-owned list each time, because owning a role moves
            // it between the two blocks. Building mode just redraws each block from its stored
            // list.
            curList[0].Refresh(-1, ms);

            List<ModelRole> ms2 = new List<ModelRole>();
            List<ModelRole> openRoles = ZenveRix.LocalString<RoleData, ED_Role>.instance.openRoles;
            for (int i = 0; i < openRoles.Count; i++)
            {
                if (!openRoles[i].hasRole)
                {
                    ms2.Add(openRoles[i]);
                }
            }
            ms2.Sort(Sort);
            curList[1].Refresh(-2, ms2);
        }
        else
        {
            for (int i = 0; i < curList.Count; i++)
            {
                curList[i].Refresh();
            }
        }
    }

    public void BtnOpenRoleWindow(ModelRole m)
    {
        UIRoleItem uiItem = UITopInfoCtrl.instance.ShowWindowByPrb(prbRoleWindow);
        uiItem.ShowForUnlockBuild(m);
        uiItem.gameObject.SetActive(true);  // 如果不设置，预设体里面设置false之后这个方法会没有效果 id:26440
        // Owned roles get the upgrade button and, when an upgrade is possible, a guide tip; other
        // roles have the work and upgrade buttons hidden.
        if (m.HasRole())
        {
            uiItem.SetUpgradeButton();
            if (Singleton<RoleManager>.instance.CanUpgradeRole(m))
                UIGuideDialogCtrl.ShowTip(ED_Guide.TipRoleUpgrade);
        }
        else
        {
            uiItem.HideWorkNUpgradeButton();
        }
    }

    /// <summary>
    /// Orders unlocked roles first, then by building, quality and templateID, each ascending. For
    /// example, two unlocked roles in building 2 with qualities 1 and 3 put the quality-1 role
    /// first.
    /// </summary>
    int Sort(ModelRole m1, ModelRole m2)
    {

        if (m1.IsUnlock() && !m2.IsUnlock())
            return -1;
        if (!m1.IsUnlock() && m2.IsUnlock())
            return 1;
        if (m1 == m2)
            return 0;
        if (m1.building < m2.building)
            return -1;
        if (m1.building > m2.building)
            return 1;
        if (m1.quality < m2.quality)
            return -1;
        if (m1.quality > m2.quality)
            return 1;
        if (m1.templateID < m2.templateID)
            return -1;

        return 1;
    }



    void Update()
    {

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
