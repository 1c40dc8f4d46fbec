/*
 * Builds the statistics screen. Init, called from Start, refreshes every UIGameStatisticItem
 * placed under sumGrd, so each item reads its own stored value. GetItem and HideAll keep a
 * reusable list of items, and GetItem creates new ones from prefabItem when needed.
 */
using SonicBloom.Koreo.Players;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIGameStatisticCtrl : MonoBehaviour
{
    [SerializeField]
    UIGameStatisticItem prefabItem;
    [SerializeField]
    GridLayoutGroup curGrd;

    [SerializeField]
    GridLayoutGroup sumGrd;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public void Init()
    {
        RefreshCurrent();
        RefreshSum();
    }

    void RefreshCurrent()
    {
    }

    void RefreshSum()
    {
        // The default overload skips inactive children, so hidden items are not refreshed.
        UIGameStatisticItem[] arrObjs = sumGrd.GetComponentsInChildren<UIGameStatisticItem>();
        for (int i = 0; i < arrObjs.Length; i++)
        {
            arrObjs[i].Refresh();
        }
    }


    void HideAll(List<UIGameStatisticItem> lst)
    {
        for (int i = 0; i < lst.Count; i++)
        {
            lst[i].Hide();
        }
    }

    UIGameStatisticItem GetItem(List<UIGameStatisticItem> _lst, int _index, GameObject _parent)
    {
        UIGameStatisticItem item = null;
        // An index inside the list reuses that item. Any index outside it adds a new child from
        // prefabItem and appends it, so asking for index Count grows the list by one.
        if (_index >= 0 && _index < _lst.Count)
        {
            item = _lst[_index];
        }
        else
        {
            item = KMTools.AddChild<UIGameStatisticItem>(_parent, prefabItem, true);
            _lst.Add(item);
        }
        return item;
    }
}
