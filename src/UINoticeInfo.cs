/*
 * Draws one announcement, either as a list row or as a detail window: title, description, optional
 * image and a new mark while unread. A missing sprite is downloaded by a coroutine and applied
 * only if the view still shows the same notice. BtnOpen opens the detail window, marks the notice
 * looked and redraws.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UINoticeInfo : MonoBehaviour
{
    [SerializeField]
    Text txtTitle;
    [SerializeField]
    Text txtDesc;
    [SerializeField]
    Image img;
    [SerializeField]
    Image imgNew;

    NoticeInfo nInfo;

    void Start()
    {

    }

    public void Refresh(NoticeInfo ni)
    {
        nInfo = ni;

        if (txtTitle)
        {
            txtTitle.text = ni.title;
        }
        if (txtDesc)
        {
            txtDesc.text = ni.desc;
        }
        if (img)
        {
            if (ni.hasImage)
            {
                if (ni.sprite == null)
                {
                    // The image has not been downloaded yet; img keeps its current state until the
                    // coroutine finishes.
                    StartCoroutine(WaitSetImage(ni));
                }
                else
                {
                    img.sprite = ni.sprite;
                    img.gameObject.SetActive(true);
                }
            }
            else
            {
                img.gameObject.SetActive(false);
            }
        }

        if (imgNew)
        {
            imgNew.enabled = !ni.isLooked;
        }
    }

    System.Collections.IEnumerator WaitSetImage(NoticeInfo nInfo)
    {
        yield return StartCoroutine(nInfo.DownLoad());

        // The view may have been given another notice during the download, so the result is
        // applied only if it still shows this one; the parameter shadows the field, so this.nInfo
        // is the current notice.
        if (nInfo == this.nInfo)
        {
            if (nInfo.sprite != null)
            {
                img.sprite = nInfo.sprite;
                img.gameObject.SetActive(true);
            }
            else
            {
                img.gameObject.SetActive(false);
            }
        }
    }


    public void BtnOpen()
    {
        UINoticeCtrl.instance.OpenDetails(nInfo);
        // Look marks the notice and fires NoticeData.eventOnRefresh, and Refresh then hides this
        // row's new mark.
        ZenveRix.LocalString<NoticeData, ED_Notice>.instance.Look(nInfo);
        Refresh(nInfo);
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
