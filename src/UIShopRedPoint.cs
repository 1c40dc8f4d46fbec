/*
 * Drives the shop tab red point, which shows when either the ShopNewItem or the ShopMonthCard flag
 * in RedPointData is nonzero, and a separate free-box image tied to ShopNewFreeBox. Both
 * indicators are set at Start and then follow RedPointData.eventOnValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopRedPoint : MonoBehaviour {
    [SerializeField]
    private Image imgNewShop;

    [SerializeField]
    private Image imgNewFreeBox;


    int newItemInt {
        get {
            return RedPointData.instance.GetData(ED_RedPoint.ShopNewItem);
        }
    }
    bool HasNewItemRD {
        get {
            return newItemInt != 0;
        }
    }

    int monthCardInt {
        get {
            return RedPointData.instance.GetData(ED_RedPoint.ShopMonthCard);
        }
    }
    bool HasMonthCardRD {
        get {
            return monthCardInt != 0;
        }
    }

	// Use this for initialization
	void Start () {
        // Runs before the handler is subscribed. The ShopNewItem refresh below recomputes from
        // both stored flags, so the initial state includes the month card.
        ShopMonthCardManager.CheckRedPoint();

        RedPointData.eventOnValue += RefreshNowShop;
        RefreshNowShop(ED_RedPoint.ShopNewItem, newItemInt);
        RefreshNowShop(ED_RedPoint.ShopNewFreeBox, RedPointData.instance.GetData(ED_RedPoint.ShopNewFreeBox));
	}

    void OnDestroy() {
        RedPointData.eventOnValue -= RefreshNowShop;
    }

    /// <summary>
    /// For the two shop flags the passed value is ignored and both stored flags are read again, so
    /// a change to one flag still takes the other into account.
    /// </summary>
    void RefreshNowShop(ED_RedPoint e, int v) {
        if (e == ED_RedPoint.ShopNewItem) {
            RefreshRedPoint();
        } else if (e == ED_RedPoint.ShopMonthCard) {
            RefreshRedPoint();
        } else if (e == ED_RedPoint.ShopNewFreeBox) {
            if (imgNewFreeBox)
                imgNewFreeBox.enabled = v != 0;
        }
    }

    void RefreshRedPoint() {
        if (imgNewShop)
            imgNewShop.enabled = HasMonthCardRD ||  HasNewItemRD;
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
