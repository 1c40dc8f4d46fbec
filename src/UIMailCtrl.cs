/*
 * Shows the inbox as pooled UIMailInfo rows under parentGrd and opens a detail window for one
 * mail. It redraws from MailData.inboxMails at Start and on every MailManager.eventOnRefresh. It
 * also exposes a static instance that rows use to open details and to redraw the list.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIMailCtrl : MonoBehaviour
{
    // Static ----------------------------
    public static UIMailCtrl instance;

    [SerializeField]
    UIMailInfo prbMail;
    [SerializeField]
    UIMailInfo prbMailWindows;

    [SerializeField]
    GameObject parentGrd;
    [SerializeField]
    GameObject goNot;
    // List
    List<UIMailInfo> curItems = new List<UIMailInfo>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Added here and removed in OnDestroy, so the static event does not keep calling a
        // destroyed list.
        MailManager.eventOnRefresh += Refresh;
        Refresh();
    }

    void OnDestroy()
    {
        MailManager.eventOnRefresh -= Refresh;
    }

    void OnEnable()
    {
        
    }

    public void Refresh()
    {
        List<MailInfo> mails = ZenveRix.LocalString<MailData, ED_Mail>.instance.inboxMails;
        // Walks the larger of mail count and row count, reusing rows and hiding the extras; 3
        // mails and 5 rows show rows 0 to 2 and hide rows 3 and 4.
        int maxLength = Mathf.Max(mails.Count, curItems.Count);
        if (maxLength > 0)
        {
            for (int i = 0; i < maxLength; i++)
            {
                UIMailInfo item = GetUIMail(i);
                if (i < mails.Count)
                {
                    item.gameObject.SetActive(true);
                    item.Refresh(mails[i]);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
            if (goNot)
            {
                // The placeholder shows only when there are no mails but rows exist; the else
                // branch covers no mails and no rows.
                goNot.SetActive(mails.Count == 0);
            }
        }
        else if (goNot)
        {
            goNot.SetActive(true);
        }
    }

    /// <summary>
    /// Adds one row per recursion until the index exists; Refresh asks for indexes in rising order,
    /// so each call adds at most one.
    /// </summary>
    UIMailInfo GetUIMail(int index)
    {
        if (index < curItems.Count)
        {
            return curItems[index];
        }
        UIMailInfo temp = KMTools.AddChild<UIMailInfo>(parentGrd, prbMail);
        curItems.Add(temp);
        return GetUIMail(index);
    }

    public void OpenMailDetails(MailInfo mail)
    {
        if (mail != null)
        {
            UIMailInfo newTemp = UITopInfoCtrl.instance.ShowWindowByPrb<UIMailInfo>(prbMailWindows);
            newTemp.Refresh(mail);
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
