/*
 * Coordinates the gift-package panel. It listens to ShopGiftManager's open, show and hide events
 * and passes them to the item shower, keeps the title visible while an item slot is active, and
 * re-runs the vertical layout after changes. BuyPackage checks the package's purchase limit and
 * currency, then completes the purchase at once, asks for confirmation through UITipManager, or
 * shows a toast. BuyCallBack records cash spending and asks ShopGiftManager to open the gift.
 * Awake publishes the instance so items can call into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopPackageCtrl : MonoBehaviour
{

    [SerializeField]
    UIShopPackageItemShower shower;

    [SerializeField]
    VerticalLayoutGroup vlgroup;

    [SerializeField]
    GameObject goTitle;

    public static UIShopPackageCtrl instance;

    void Awake()
    {
        instance = this;
    }

    UIShopPackageItem curItem;
    // Use this for initialization
    void Start ()
    {
        ShopGiftManager.eventOnGiftOpen += OnGiftOpen;
        ShopGiftManager.eventOnGiftShow += OnGiftAdd;
        ShopGiftManager.eventOnGiftHide += OnGiftHide;
        // Packages that became visible before this panel subscribed are not sent again by the
        // events, so the current first and other packages are added by hand.
        ModelShopPackage m = ShopGiftManager.instance.modelFirst;
        if (m != null)
        {
            OnGiftAdd(m);
        }
        m = ShopGiftManager.instance.modelOther;
        if (m != null)
        {
            OnGiftAdd(m);
        }
        // Recomputed from the slots because OnGiftAdd sets the title visible even when the shower
        // found no slot for the package.
        goTitle.SetActive(shower.HasItemShow());
    }
    void OnDestroy()
    {
        ShopGiftManager.eventOnGiftOpen -= OnGiftOpen;
        ShopGiftManager.eventOnGiftShow -= OnGiftAdd;
        ShopGiftManager.eventOnGiftHide -= OnGiftHide;
    }

    void OnGiftHide(ModelShopPackage m)
    {
        shower.HideGift(m);
        goTitle.SetActive(shower.HasItemShow());
        // The layout refresh is deferred by 0.1 s so it runs after the slot has been deactivated.
        Invoke("RefreshGrid", 0.1f);
    }

    void OnGiftOpen(ModelShopPackage m)
    {
        shower.Refresh(m);
        // A package of type 1 is removed from the panel as soon as it is opened.
        if (m.PackageType == 1)
        {
            OnGiftHide(m);
        }
        UIShopCtrl.instance.OpenGift(m);
    }

    [ContextMenu("设置Grid")]
    void RefreshGrid()
    {
        if (vlgroup)
        {
            vlgroup.SetLayoutVertical();
            // Disabling and re-enabling the group marks its layout dirty so Unity rebuilds it.
            vlgroup.enabled = false;
            vlgroup.enabled = true;
        }
    }

    void OnGiftAdd(ModelShopPackage m)
    {
        shower.ShowGift(m);
        goTitle.SetActive(true);
        Invoke("RefreshGrid", 0.3f);
        Invoke("RefreshGrid", 0.4f);
    }

    public void BuyPackage(UIShopPackageItem item)
    {
        curItem = item;
        ModelShopPackage m = item.model;
        // Limit check first. Type 1 needs recorded RMB spending of at least 6. Types below 3 other
        // than 1 use the package's CanBuy. Type 3 and above compare the shared OtherBuyCount with
        // BuyCount, so with BuyCount 3 the purchase is refused once the count reaches 3.
        if (m.PackageType == 1)
        {
            if (ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.GetInt(E_Statistic.RMBCount) < 6)
            {
                ToastManager.Show("未满6元领取");
                return;
            }
        }
        else if (m.PackageType < 3)
        {
            if (!m.CanBuy)
            {
                ToastManager.Show("商品已售罄");
                return;
            }
        }
        else
        {
            int buyCount = m.BuyCount;
            int val = ZenveRix.LocalString<ShopGiftData, ED_ShopGift>.instance.GetInt(ED_ShopGift.OtherBuyCount);
            if (val >= buyCount)
            {
                ToastManager.Show("商品已售罄");
                return;
            }
        }    
        // Then payment. Cash type 1 also needs RMB spending of at least 6 and completes with no
        // confirmation. Cash type 2 is refused when diamonds are below the price. Any other type
        // opens the confirmation tip, which calls BuyCallBack on confirm.
        if (m.CashType == 1)
        {
            if (ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.GetInt(E_Statistic.RMBCount) >= 6)
            {
                BuyCallBack();
            }
            else
            {
                ToastManager.Show("消费满6元解锁");
            }
            
        }
        else if(m.CashType == 2 && ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Diamond < m.CashValue)
        {
            ToastManager.Show("你的现金不足");
        }
        else
        {
            UITipManager.instance.ShowGift(curModel, BuyCallBack);
        }
    }

    ModelShopPackage curModel
    {
        get
        {
            return curItem.model;
        }
    }
    /// <summary>
    /// curItem was set in BuyPackage and still points at the clicked item when the confirmation
    /// arrives; a second BuyPackage before confirming replaces it.
    /// </summary>
    void BuyCallBack()
    {
        ToastManager.Show("购买成功");
        if (curModel.CashType == 1)
        {
            // Only cash-type-1 purchases add their price to the RMB total, which is saved straight
            // away.
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.RMBCount, curModel.CashValue);
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.SaveData();
        }
        ShopGiftManager.instance.OpenGift(curItem);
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
