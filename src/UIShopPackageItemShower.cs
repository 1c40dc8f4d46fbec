/*
 * Owns the fixed array of package slots, where show type N maps to slot N-1. ShowGift activates
 * and refreshes a package's slot, and HideGift deactivates it. A package whose show type is not 1
 * and whose package type is not 2 also becomes the timed item, whose countdown updates on each
 * TimeManager tick while this component is enabled. Refresh, called when a gift opens, either
 * hides the slot or redraws the timed item.
 */
using UnityEngine;


public class UIShopPackageItemShower : MonoBehaviour
{
    [SerializeField]
    UIShopPackageItem[] items;

    UIShopPackageItem curOtherItem;
    // Use this for initialization
    void Start ()
    {

    }

    void OnDestroy()
    {
        
    }

    void OnEnable()
    {       
        // Subscribing in OnEnable and unsubscribing in OnDisable stops ticks while the panel is
        // hidden.
        TimeManager.eventOnTimming += TimeCount;
    }
    void OnDisable()
    {
        TimeManager.eventOnTimming -= TimeCount;
    }

    void TimeCount(float second)
    {
        if (curOtherItem)
        {
            // The stored start time is handed to the item, whose model turns it into remaining
            // seconds.
            curOtherItem.SetTime(ZenveRix.LocalString<ShopGiftData, ED_ShopGift>.instance.GetData(ED_ShopGift.OtherStartTime));
        }
    }

	
    public bool HasItemShow()
    {
        // Returns true as soon as any slot is active itself, whatever the state of its parents.
        foreach (UIShopPackageItem item in items)
        {
            if (item.gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    public void ShowGift(ModelShopPackage m)
    {
        // A show type of 0 or less is logged as an error and ignored; a show type past the array
        // length matches no slot and does nothing.
        int index = m.ShowType - 1;
        if (index < 0)
        {
            Debug.LogError("show Type is error!!");
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            bool isType = i == index;
            if (isType)
            {
                // Show type 1 and package type 2 are excluded from becoming the timed item.
                if (m.ShowType != 1 && m.PackageType != 2)
                {
                    curOtherItem = items[i];
                }
                items[i].gameObject.SetActive(true);
                items[i].Refresh(m);
                Debug.Log("Refresh 刷新了礼包 " + m.Name, items[i]);
                break;
            }
        }
    }

    public void HideGift(ModelShopPackage m)
    {
        int index = m.ShowType - 1;
        if (index < 0)
        {
            Debug.LogError("show Type is error!!");
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            bool isType = i == index;
            if (isType)
            {
                // Clears the timed item only under the same condition that set it, so hiding an
                // excluded package leaves it in place.
                if (m.ShowType != 1 && m.PackageType != 2)
                {
                    curOtherItem = null;
                }
                items[i].gameObject.SetActive(false);
                break;
            }
        }

    }

    public void Refresh(ModelShopPackage m)
    {
        if (m.PackageType == 1)
        {
            HideGift(m);
        }
        // Type 2 needs no redraw here. Other types redraw the timed item with its own stored
        // model, not with m.
        if (m.PackageType == 2)
        {
        }
        else if (curOtherItem)
        {            
            curOtherItem.Refresh();           
        }
        else
        {
            Debug.Log("刷新了礼包  " + m.Name + " 但是显示上面为空");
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
