/*
 * Forwards a button's clicks to a callback given in Init and moves the guide pointer to this
 * object, with an optional z angle. DestroyThis detaches the listener and removes only this
 * component, not its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIG_ClickButton : MonoBehaviour
{
    public delegate void DelOnClick();
    public DelOnClick onClick;

    [SerializeField]
    Button button;

    // Use this for initialization
    void Start()
    {

    }

    public void Init(DelOnClick clickEvent, float z = 0)
    {
        // Falls back to a Button on the same object; with none, the callback is stored but nothing
        // here raises it.
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        onClick = clickEvent;
        if (button)
        {
            // Each Init call adds another listener, so calling it twice raises the callback twice
            // per click.
            button.onClick.AddListener(OnClick);
        }

        Quaternion q = Quaternion.identity;
        // A temporary object gets the z angle as its local rotation, so its world rotation can be
        // read for the pointer before the object is destroyed.
        if (z != 0)
        {
            GameObject go = KMTools.AddGameObj(gameObject);
            go.transform.localEulerAngles = new Vector3(0, 0, z);
            q = go.transform.rotation;
            Destroy(go);
        }

        UIGuideCtrl.instance.PlayPoint(transform.position, q);
    }

    public void DestroyThis()
    {
        if (button)
        {
            button.onClick.RemoveListener(OnClick);
        }
        Destroy(this);
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick();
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
