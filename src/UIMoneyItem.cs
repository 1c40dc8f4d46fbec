/*
 * Displays one currency reward: Refresh sets the icon from SpriteRes for the given type, if an
 * icon image is assigned, and writes the amount string through KMUITools.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMoneyItem : MonoBehaviour
{
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Text txtCount;

    void Start()
    {

    }
    public void Refresh(SpriteRes.ResType tp, string count)
    {
        if (imgIcon)
        {
            imgIcon.sprite = SpriteRes.GetUI(tp);
        }
        KMUITools.SetText(txtCount, count);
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
