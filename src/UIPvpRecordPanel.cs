/*
 * Lists the stored PVP battle records as UIPvpRecordItem rows, newest on top, and keeps the list
 * in step with PVPRecordData's add and remove events. It also exposes the shared role and action
 * prefabs that rows read, and opens role or action detail windows through UITopInfoCtrl.
 */
using System;
using System.Collections.Generic;
using ZenveRix;
using UnityEngine;
using UnityEngine.UI;
public class UIPvpRecordPanel : MonoBehaviour
{
    [SerializeField]
    GameObject parent;
    [SerializeField]
    UIPvpRecordItem prbItem;
    public UIRoleActionItem prbActionItem;
    public UIRoleItem prbRoleItem;

    [SerializeField]
    UIRoleItem prbRoleWindow;
    [SerializeField]
    UIRoleActionItem prbActionWindow;

    [SerializeField]
    GameObject goNotRecord;
    public static UIPvpRecordPanel instance;

    List<UIPvpRecordItem> curList = new List<UIPvpRecordItem>();

    void Awake()
    {
        // Set in Awake so that rows created in Start can read the prefabs through instance during
        // Init.
        instance = this;
    }

    void Start()
    {
        List<PvpRecordItem> items = LocalListString<PVPRecordData, ED_PvpRecord>.instance.listItems;
        if (items.Count > 0)
        {
            // Walks the stored list backwards so the last stored record becomes the first child.
            // OnAddItem keeps that order by moving each new row to the top.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                PvpRecordItem item = items[i];
                UIPvpRecordItem it = KMTools.AddChild<UIPvpRecordItem>(parent, prbItem, true, false);
                it.gameObject.SetActive(true);
                it.Init(item);
                curList.Add(it);
            }
        }
        if(goNotRecord)
        {
            // The empty-list notice shows only when no records were loaded. OnAddItem hides it,
            // and removals do not change it.
            goNotRecord.SetActive(items.Count < 1);
        }

        PVPRecordData.eventAddItem += OnAddItem;
        PVPRecordData.eventRemoveItem += OnRemoveItem;
    }

    void OnDestroy()
    {
        PVPRecordData.eventAddItem -= OnAddItem;
        PVPRecordData.eventRemoveItem -= OnRemoveItem;
    }

    void OnAddItem(PvpRecordItem item)
    {
        UIPvpRecordItem it = KMTools.AddChild<UIPvpRecordItem>(parent, prbItem, true, false);
        it.gameObject.SetActive(true);
        it.Init(item);
        it.transform.SetAsFirstSibling();
        curList.Add(it);
        if(goNotRecord)
        {
            goNotRecord.SetActive(false);
        }
    }

	/// <summary>
	/// Finds the row by reference to its record and destroys it at once. A record with no row does
	/// nothing.
	/// </summary>
	void OnRemoveItem(PvpRecordItem item)
	{
        UIPvpRecordItem remove = null;
        for(int i=0;i<curList.Count;i++)
        {
            if (curList[i].item == item)
            {
                remove = curList[i];
                break;
            }
        }
        if(remove)
        {
            curList.Remove(remove);
            DestroyImmediate(remove.gameObject);
        }
	}
    public void BtnOpenRoleWin(ModelRole m)
    {
        UIRoleItem item = UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleItem>(prbRoleWindow);
        item.ShowForUnlockBuild(m);
        item.gameObject.SetActive(true);
    }

    public void BtnOpenActionWin(ModelRoleDance m)
    {
        UIRoleActionItem item = UITopInfoCtrl.instance.ShowWindowByPrb<UIRoleActionItem>(prbActionWindow);
        item.Refresh(m);
        // Hides the action item's buttons so the window shows details only.
        item.HideAllButtons();
        item.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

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
