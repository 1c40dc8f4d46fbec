/*
 * Shows its image while the Reborn red-point flag is nonzero. It reads the stored value at Start
 * and follows RedPointData.eventOnValue after that.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRebornRedPoint : MonoBehaviour {

    [SerializeField]
    Image imgRedPoint;

	// Use this for initialization
	void Start () {
        RedPointData.eventOnValue += OnNewNotify;
        OnNewNotify(ED_RedPoint.Reborn, RedPointData.instance.GetData(ED_RedPoint.Reborn));
	}

    void OnDestroy() {
        RedPointData.eventOnValue -= OnNewNotify;
    }

    /// <summary>
    /// Other keys pass through with no effect, and a missing image is skipped.
    /// </summary>
    void OnNewNotify(ED_RedPoint e, int v) {
        if (e == ED_RedPoint.Reborn) {
            if (imgRedPoint)
                imgRedPoint.enabled = v != 0;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
