/*
 * Shows two mission images from RedPointData flags: imgNewBox follows MissionBoxHas and imgBoxGet
 * follows MissionBoxGet. Start subscribes to eventOnValue and then applies both stored values, so
 * the images are correct before any change arrives. Other keys are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionRedPoint : MonoBehaviour {
    [SerializeField]
    private Image imgNewBox;

    [SerializeField]
    private Image imgBoxGet;

	// Use this for initialization
	void Start () {
        RedPointData.eventOnValue += RefreshNew;
        RefreshNew(ED_RedPoint.MissionBoxHas, RedPointData.instance.GetData(ED_RedPoint.MissionBoxHas));
        RefreshNew(ED_RedPoint.MissionBoxGet, RedPointData.instance.GetData(ED_RedPoint.MissionBoxGet));
	}

    void OnDestroy() {
        RedPointData.eventOnValue -= RefreshNew;
    }

    void RefreshNew(ED_RedPoint e, int v)
    {
        // A nonzero value shows the matching image, and an unassigned image is skipped.
        if (e == ED_RedPoint.MissionBoxHas) {
            if (imgNewBox)
                imgNewBox.enabled = v != 0;
        } else if (e == ED_RedPoint.MissionBoxGet) {
            if (imgBoxGet)
                imgBoxGet.enabled = v != 0;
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
