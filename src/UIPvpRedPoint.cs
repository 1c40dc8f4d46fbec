/*
 * After applying the stored PvpMatch and PvpUnlockPos values at Start, listens to
 * RedPointData.eventOnValue and shows imgNewPos whenever PvpUnlockPos is nonzero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPvpRedPoint : MonoBehaviour {
    [SerializeField]
    private Image imgNewShop;

    [SerializeField]
    private Image imgNewPos;

	// Use this for initialization
	void Start () {
        RedPointData.eventOnValue += RefreshNew;
        RefreshNew(ED_RedPoint.PvpMatch, RedPointData.instance.GetData(ED_RedPoint.PvpMatch));
        RefreshNew(ED_RedPoint.PvpUnlockPos, RedPointData.instance.GetData(ED_RedPoint.PvpUnlockPos));
	}

    void OnDestroy() {
        RedPointData.eventOnValue -= RefreshNew;
    }

    /// <summary>
    /// Called for every key change, but only the two PvP keys are examined.
    /// </summary>
    void RefreshNew(ED_RedPoint e, int v)
    {
        if (e == ED_RedPoint.PvpMatch) {
        } else if (e == ED_RedPoint.PvpUnlockPos) {
            if (imgNewPos)
                imgNewPos.enabled = v != 0;
        }
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
