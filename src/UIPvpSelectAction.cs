/*
 * Action-set picker. The current action goes into the top item and the other unlocked actions fill
 * pooled items below it. Pooled items are created as needed and hidden when the list gets shorter.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class UIPvpSelectAction : MonoBehaviour
{

    [SerializeField]
    UIRoleActionItem curWorkItem;       //在这个舞者身上工作

    [SerializeField]
    UIRoleActionItem prbActionItem;
    [SerializeField]
    GameObject goWorkOff;               //off按鈕
    [SerializeField]
    GameObject goParent;                //item放到這

    ModelRoleDance curAction;                //当前界面展示角色

    [SerializeField]
    List<UIRoleActionItem> curList = new List<UIRoleActionItem>();

    void Start()
    {

    }

    public void Refresh()
    {
        Refresh(curAction);
    }
    public void Refresh(ModelRoleDance m)
    {
        // The list is rebuilt on each refresh, and the current action is removed from it so it
        // only appears in curWorkItem.
        List<ModelRoleDance> showCanWorks = new List<ModelRoleDance>();
        //这里要安好顺序
        KMTools.AddRange(showCanWorks, ZenveRix.LocalListInt<RoleActionData, ED_RoleAction>.instance.unlocks);

        curAction = m;
        if (curAction != null)
        {
            showCanWorks.Remove(curAction);
        }
        curWorkItem.Refresh(curAction);
        if (goWorkOff)
        {
            goWorkOff.SetActive(curAction != null);
        }

        // Loops up to the larger of the needed and pooled counts so spare items get hidden; for
        // example, 3 unlocks with 5 pooled items show items 0–2 and hide items 3–4.
        for (int i = Mathf.Max(showCanWorks.Count, curList.Count), index = 0; i > index; index++)
        {
            var item = GetItem(index);
            if (index < showCanWorks.Count)
            {
                item.Refresh(showCanWorks[index]);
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

    /// <summary>
    /// Adds one pooled item, then calls itself again, so an index several items past the end keeps
    /// adding until it is reached.
    /// </summary>
    public UIRoleActionItem GetItem(int index)
    {
        if (index < curList.Count)
        {
            return curList[index];
        }

        var item = KMTools.AddChild(goParent, prbActionItem, true);

        curList.Add(item);
        return GetItem(index);
    }

    //Off当前按钮
    public void BtnWorkOffCur()
    {
        // Only hides the panel; no action data is changed.
        gameObject.SetActive(false);
    }

    //----------------------------引导---------------------------
    public UIRoleActionItem GuideItem()
    {
        // Needs at least one pooled item.
        return curList[0];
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
