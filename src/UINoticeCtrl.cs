/*
 * Lists the stored announcements as pooled UINoticeInfo rows under goParent and opens a detail
 * window for one. Rows are built once, in Start, from NoticeData.list; the class does not
 * subscribe to NoticeData.eventOnRefresh.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UINoticeCtrl : MonoBehaviour
{
    // Static ----------------------------
    public static UINoticeCtrl instance;

    [SerializeField]
    UINoticeInfo prbWindows;
    [SerializeField]
    UINoticeInfo prbItem;
    [SerializeField]
    GameObject goParent;
    [SerializeField]
    GameObject goNotNotice;
    // List
    List<UINoticeInfo> curItems = new List<UINoticeInfo>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        List<NoticeInfo> nis = ZenveRix.LocalString<NoticeData, ED_Notice>.instance.list;
        // goNotNotice is hidden when at least one notice exists and shown when the list is empty.
        if (nis.Count > 0)
        {
            for (int i = 0; i < nis.Count; i++)
            {
                UINoticeInfo item = GetUIItem(i);
                item.Refresh(nis[i]);
            }
            if (goNotNotice)
            {
                goNotNotice.SetActive(false);
            }
        }
        else if (goNotNotice)
        {
            goNotNotice.SetActive(true);
        }
    }

    /// <summary>
    /// Adds one row per recursion until the index exists, called in rising index order from Start.
    /// </summary>
    UINoticeInfo GetUIItem(int index)
    {
        if (index < curItems.Count)
        {
            return curItems[index];
        }
        UINoticeInfo temp = KMTools.AddChild<UINoticeInfo>(goParent, prbItem);
        curItems.Add(temp);
        return GetUIItem(index);
    }

    public void OpenDetails(NoticeInfo ni)
    {
        if (ni != null)
        {
            // The detail window is a separate UINoticeInfo built by UITopInfoCtrl from prbWindows,
            // not the list row.
            UINoticeInfo newTemp = UITopInfoCtrl.instance.ShowWindowByPrb<UINoticeInfo>(prbWindows);
            newTemp.Refresh(ni);
        }
    }


    // pop message
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    // for editor function
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
