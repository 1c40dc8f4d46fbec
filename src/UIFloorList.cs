/*
 * Keeps a set of floor item views in step with a list of floor models, reusing created items and
 * hiding spares, and opens a single floor's detail window from a separate prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFloorList : MonoBehaviour
{
    [SerializeField]
    UIFloorItem prbItem;
    [SerializeField]
    GameObject goParent;

    List<UIFloorItem> curItems = new List<UIFloorItem>();

    [SerializeField]
    UIFloorItem prbFloorWindow;

    // Use this for initialization
    void Start ()
    {
    }

    public void Refresh(List<ModelFloor> ms)
    {
        // Looping to the larger count covers both cases: with 3 models and 5 items, items 3 and 4
        // are hidden; with 5 models and 3 items, two items are created.
        int inNeedCount = Mathf.Max(ms.Count, curItems.Count);
        for(int i = 0; i < inNeedCount; i++)
        {
            ModelFloor model = null;
            if(i < ms.Count)
            {
                model = ms[i];
            }

            UIFloorItem item = GetItem(i);
            // A null entry in the list hides its slot just like a missing one.
            if(model != null)
            {
                item.gameObject.SetActive(true);
                item.Refresh(model);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    UIFloorItem GetItem(int index)
    {
        if(index < curItems.Count)
        {
            return curItems[index];
        }
        else
        {
            // Appends one item and retries, so an index past the count grows the list one item at
            // a time until the index exists.
            UIFloorItem item = KMTools.AddChild<UIFloorItem>(goParent, prbItem);
            curItems.Add(item);

            return GetItem(index);
        }
    }


    public void BtnOpenFloorWindow(ModelFloor model)
    {
        if (prbFloorWindow)
        {
            // The window is a separate instance made from prbFloorWindow, not one of the list's
            // items.
            UIFloorItem item = UITopInfoCtrl.instance.ShowWindowByPrb<UIFloorItem>(prbFloorWindow);
            item.Refresh(model);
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
