/*
 * A single pooled bubble: Show reparents it to an anchor, centres it, sets its text and makes it
 * visible, and 3 seconds later Hide deactivates it and hands it back to UIBubbleCtrl.instance's
 * pool.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIBubbleItem : MonoBehaviour
{
    [SerializeField]
    private Text text;

    [SerializeField]
    Image imgBox;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Show(GameObject parent, string str)
    {
        transform.SetParent(parent.transform);
        transform.localPosition = Vector3.zero;

        if (text)
        {
            text.text = str;
        }
        gameObject.SetActive(true);
        Invoke("Hide", 3f);
    }

    void Hide()
    {
        gameObject.SetActive(false);
        // AddToGC reads the current parent, so the bubble must still sit under its anchor at this
        // point.
        UIBubbleCtrl.instance.AddToGC(this);
    }

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
