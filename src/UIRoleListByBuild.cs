/*
 * Shows one titled block of role cards for a building index or a special group. It reuses a pool
 * of card items and resizes its parent RectTransform to fit the rows. Refresh(int, List) stores
 * the group and its list, then calls the parameterless Refresh, which later calls can reuse to
 * redraw from the same list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIRoleListByBuild : MonoBehaviour
{
    [SerializeField]
    RectTransform rectParent;

    [SerializeField]
    GameObject itemParent;

    [SerializeField]
    Text txtName;
    
    int curIndex;
    /// <summary>
    /// Holds the caller's list reference, so a redraw shows any changes made to that list in place.
    /// </summary>
    List<ModelRole> curMs;
    List<UIRoleItem> curList = new List<UIRoleItem>();

    void Start()
    {
    }

    /// <summary>
    /// 刷新UI界面，用于激活角色时候的界面刷新
    /// </summary>
    public void Refresh()
    {
        var ms = curMs;

        // 刷新节点Title
        if (curIndex == 0)
        {
            KMUITools.SetText(txtName, "舞坛老将");
        }
        else if (curIndex == -1)
        {
            KMUITools.SetText(txtName, "角色卡库");
        }
        else if (curIndex == -2)
        {
            KMUITools.SetText(txtName, "未收集");
        }
        else
        {
            KMUITools.SetText(txtName, curIndex + "号楼");
        }

        for (int i = 0, iMax = Mathf.Max(curList.Count, ms.Count); i < iMax; i++)
        {
            UIRoleItem item = GetRoleItem(i);
            if (i < ms.Count)
            {
                ModelRole m = ms[i];
                item.ShowForUnlockBuild(m);
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        // 调整整体布局
        int roleCount = ms.Count; // 角色个数
        // Four cards per row: 9 roles give (9-1)/4+1 = 3 rows and a height of 140 + 235*3 = 845.
        var row = (roleCount - 1)/4 + 1; //最大不会超过4，算下行数
        if (ms.Count < 5)
        {
            row = 1;
        }

        float height = 140 + 235 * row;
        rectParent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    UIRoleItem GetRoleItem(int index)
    {
        if (index < curList.Count)
            return curList[index];

        // The card prefab comes from the UIRoleListByBuildCtrl singleton, so that controller must
        // have run Awake first.
        UIRoleItem newItem = itemParent.AddChild(UIRoleListByBuildCtrl.instance.prbRoleItem);
        curList.Add(newItem);
        return GetRoleItem(index);
  }

    public void Refresh(int index, List<ModelRole> ms)
    {
        curMs = ms;
        curIndex = index;
        // An empty group hides the whole block and skips the redraw, leaving the earlier cards as
        // they were.
        if (curMs.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        Refresh();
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
