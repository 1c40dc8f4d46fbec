/*
 * Role picker used when replacing a PVP team member. It starts from the owned roles, moves the
 * current team roles to the front in team order and takes out the role being replaced, which is
 * shown in curWorkItem. The rest are shown in pooled items. The off button empties the panel's
 * stored slot through UIPvpPanel.BtnRoleToPvp(null).
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class UIPvpSelectRole : MonoBehaviour
{

    [SerializeField]
    UIRoleItem curWorkItem;       //在这个舞者身上工作

    [SerializeField]
    UIRoleItem prbRoleItem;
    [SerializeField]
    GameObject goWorkOff;               //off按鈕
    [SerializeField]
    GameObject goParent;                //item放到這

    ModelRole curRole;                //当前界面展示角色

    [SerializeField]
    List<UIRoleItem> curList = new List<UIRoleItem>();

    void Start()
    {

    }

    public void Refresh()
    {
        Refresh(curRole);
    }
    public void Refresh(ModelRole m)
    {
        List<ModelRole> showCanWorks = new List<ModelRole>();
        //这里要安好顺序
        KMTools.AddRange(showCanWorks, ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles);
        //固定pvp 3个
        List<ModelRole> pvpModels = new List<ModelRole>();
        KMTools.AddRange(pvpModels, ZenveRix.LocalString<PVPData, ED_PvpData>.instance.curRoles);
        //当前PVP拥有则插位
        for (int i = 0; i < pvpModels.Count; i++)
        {
            showCanWorks.Remove(pvpModels[i]);
            //在指定位置插入
            showCanWorks.Insert(i, pvpModels[i]);
        }

        curRole = m;
        if (curRole != null)
        {
            // The replaced role is taken out of the list, and the others keep their order.
            showCanWorks.Remove(curRole);
        }

        if (goWorkOff)
        {
            goWorkOff.SetActive(curRole != null);
        }

        curWorkItem.Show(curRole);

        // Same pooling as the action picker: items past the list length are hidden, not destroyed.
        for (int i = Mathf.Max(showCanWorks.Count, curList.Count), index = 0; i > index; index++)
        {
            var item = GetItem(index);
            if (index < showCanWorks.Count)
            {
                item.Show(showCanWorks[index]);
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
    }

    //刷新当前显示列表
    public void RefreshRoles()
    {
    }
    public UIRoleItem GetItem(int index)
    {
        if (index < curList.Count)
        {
            return curList[index];
        }

        var item = KMTools.AddChild(goParent, prbRoleItem, true);
        curList.Add(item);
        return GetItem(index);
    }

    //设置当前展示角色上班
    public void SetRoleToWork(ModelRole m)
    {
        UIPvpPanel.instance.EventOnRefresh();
    }

    //Off当前按钮
    public void BtnWorkOffCur()
    {
        // Empties the team position stored on the panel as curIndex, which also rereads every
        // slot.
        UIPvpPanel.instance.BtnRoleToPvp(null);
        //关闭自己
        gameObject.SetActive(false);
        UIPvpPanel.instance.EventOnRefresh();
    }


    /// <summary>
    /// Uses the panel's detail-window prefab so both open the same window through UITopInfoCtrl.
    /// </summary>
    UIRoleItem prbSelectItem
    {
        get
        {
            return UIPvpPanel.instance.prbSelectItem;
        }
    }

    //pvp里升级是灰色
    public void BtnOpenSelectItem(ModelRole m)
    {
        var item = prbSelectItem;

        UIRoleItem window = UITopInfoCtrl.instance.ShowWindowByPrb(item);
        if (window)
        {
            window.Show(m);
            window.gameObject.SetActive(true);
            // The role being replaced hides the work and upgrade buttons; any other role gets the
            // to-PVP button.
            if (m == curRole)
            {
                window.HideWorkNUpgradeButton();
            }
            else
            {
                window.SetToPvpButton();
            }
        }
    }

    public void BtnClosePanel()
    {
        UIPopWindow.Hide(gameObject);
        BtnSound.PlayBtnCancel();
    }

    //---------------------------------------引导
    public UIRoleItem GuideRole()
    {
        // Guide target; needs at least three pooled items.
        return curList[2];
    }

    public UIRoleItem GuideSeletRole()
    {
        return UITopInfoCtrl.instance.GetComByPrb(prbSelectItem);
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
