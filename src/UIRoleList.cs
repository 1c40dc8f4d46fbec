/*
 * Shows a pooled list of role items for one floor and tracks which item is selected and which role
 * works on that floor. Refresh builds the list and picks the working item from each role's
 * attribution. BtnSelectUI moves the selection. BtnOffOnWork writes the floor assignment to the
 * role data, saves it and refreshes the affected items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIRoleList : MonoBehaviour
{
    [SerializeField]
    UIRoleItem prbItem;

    [SerializeField]
    GameObject goParent;

    [SerializeField]
    UIRoleItem prbRoleWindow;

    [SerializeField, DisableEdit]
    UIRoleItem curWorkUIItem;
    
    [SerializeField, DisableEdit]
    UIRoleItem curSelectUIItem;

    [SerializeField]
    Text txtWork;

    List<UIRoleItem> curItems = new List<UIRoleItem>();
    ModelRole curWorkRole
    {
        get
        {
            if (curWorkUIItem)
                return curWorkUIItem.model;
            return null;
        }
    }
    [SerializeField, DisableEdit]
    int curIndexOfFloor = -1;
    void Start()
    {
    }

    /// <summary>
    /// Items are pooled and reused; extra pooled items beyond ms.Count are hidden. The item whose
    /// attribution equals floorIndex becomes both selected and working. Selection and the working
    /// item are cleared first.
    /// </summary>
    public void Refresh(List<ModelRole> ms, int floorIndex = -1)
    {
        curIndexOfFloor = floorIndex;
        curWorkUIItem = null;
        if (curSelectUIItem)
            curSelectUIItem.SetSelectImage(false);
        curSelectUIItem = null;
        for (int i = 0, iMax = Mathf.Max(ms.Count,curItems.Count); i < iMax; i++)
        {
            ModelRole m = null;
            if (i < ms.Count)
                m = ms[i];
            if (m != null)
            {
                GetItem(i).gameObject.SetActive(true);
                GetItem(i).Show(m);
                if(m.attribution == floorIndex)
                {
                    curSelectUIItem = GetItem(i);
                    curSelectUIItem.SetSelectImage(true);
                    curWorkUIItem = curSelectUIItem;
                }
            }
            else
            {
                GetItem(i).gameObject.SetActive(false);
            }
        }
        // If no role works on this floor, the first item is still selected so the work button has
        // a target, and the label is left in its not-working state.
        if (curSelectUIItem == null)
        {
            SetWorkTxt(false);
            if (ms.Count > 0)
            {
                curSelectUIItem = GetItem(0);
                curSelectUIItem.SetSelectImage(true);
            }
        }
        else
        {
            SetWorkTxt(true);
        }
    }

    /// <summary>
    /// isWork picks which of two fixed labels txtWork shows; with no txtWork assigned the call does
    /// nothing.
    /// </summary>
    void SetWorkTxt(bool isWork)
    {
        if (txtWork)
            txtWork.text = isWork ? "下岗" : "坐班";
    }

    /// <summary>
    /// Items are created one at a time once the index reaches the pool size. Since Refresh asks for
    /// indices in order, each recursive call adds at most one item before returning it.
    /// </summary>
    UIRoleItem GetItem(int index)
    {
        if (index < curItems.Count)
            return curItems[index];

        UIRoleItem newItem = goParent.AddChild(prbItem);
        curItems.Add(newItem);
        return GetItem(index);
    }

    public void BtnOpenRoleWindow(ModelRole model)
    {
        if (prbRoleWindow)
        {
            UIRoleItem uiItem = UIPopupCtrl.instance.ShowWindowByPrb(prbRoleWindow);
            uiItem.Show(model);
        }
    }

    public void BtnRecruitPeople()
    {
        Debug.Log("TODO:招聘人才");
    }

    public void BtnOffOnWork()
    {
        if (!curSelectUIItem)
        {
            Debug.LogError("当前选择为空");
            return;
        }
        //降级
        if (curSelectUIItem.model == curWorkRole)
        {
      LocalString<RoleData, ED_Role>.instance.SetRoleToFloor(curWorkRole, -1);
            SetWorkTxt(false);
            curWorkUIItem.Refresh();
            curWorkUIItem = null;
        }
        else
        {
            LocalString<RoleData, ED_Role>.instance.SetRoleToFloor(curSelectUIItem.model, curIndexOfFloor);
            if (curWorkUIItem)
                curWorkUIItem.Refresh();
            curWorkUIItem = curSelectUIItem;
            curWorkUIItem.Refresh();
            SetWorkTxt(true);
        }
        LocalString<RoleData, ED_Role>.instance.SaveData();
    }

    public void BtnSelectUI(UIRoleItem item)
    {
        if (curSelectUIItem == item)
            return;
        if (curSelectUIItem)
            curSelectUIItem.SetSelectImage(false);
        curSelectUIItem = item;
        curSelectUIItem.SetSelectImage(true);

        // The label follows whether the newly selected role is the one working here.
        SetWorkTxt(curSelectUIItem.model == curWorkRole);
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
