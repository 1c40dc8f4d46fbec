/*
 * Shows a red dot while MailData reports unread mail, checking at Start and again on each
 * MailManager.eventOnRefresh until destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIMailRedPoint : MonoBehaviour
{
    [SerializeField]
    Image imgRedPoint;

	void Start ()
	{
        Refresh();

        MailManager.eventOnRefresh += Refresh;
	}
	
    void OnDestroy()
    {
        MailManager.eventOnRefresh -= Refresh;
    }

    void Refresh()
    {
        if (imgRedPoint)
        {
            imgRedPoint.enabled = ZenveRix.LocalString<MailData, ED_Mail>.instance.HasUnread();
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
