/*
 * Runs the month-card panel. Refresh, called on enable and after a purchase, shows either the buy
 * view or the purchased view, fills the claim info and caches the next claim time. A repeat every
 * second redraws the countdown and calls Refresh again once that time is reached. Buying goes
 * through ShopUnityListener with success and failure callbacks, and a flag on ShopManager allows
 * only one purchase at a time. Outside the editor, both buying and claiming are refused while
 * IsTipOnline reports offline.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;

public class UIShopMonthCardCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject goBuy;
    [SerializeField]
    private GameObject goPurchased;
    [SerializeField]
    private Text txtSurplusTime;
    [SerializeField]
    private Text txtTack;
    [SerializeField]
    private Text txtNextTime;

    /// <summary>
    /// Fixed product identifier passed to ShopUnityListener.BuyItem.
    /// </summary>
    public string productId { get { return "MonthCardFix30"; } }

    void Start()
    {
        InvokeRepeating("RefreshNextTime", 1, 1);
    }
    void OnEnable()
    {
        Refresh();
        RefreshNextTime();
    }

    private void Refresh()
    {
        // isOn means the card is held and cannot be bought again.
        bool isOn = !ShopMonthCardManager.CanBuy();

        goBuy.SetActive(!isOn);
        goPurchased.SetActive(isOn);
        if (isOn)
        {
            SetPurchasedInfo();
        }
        // Cached here and compared against the current time each second by RefreshNextTime.
        nextGetTime = ShopMonthCardManager.NextGetTime();
    }

    /// <summary>
    /// When today's claim is available, the countdown is hidden and the button reads as claimable.
    /// The remaining time is shown in whole days, so 2 days 23 hours shows as 2.
    /// </summary>
    public void SetPurchasedInfo()
    {
        bool isTicked = ShopMonthCardManager.CanGetToday();
        if (isTicked)
        {
            txtNextTime.enabled = false;
        }
        else
        {
            txtNextTime.enabled = true;
        }
        txtTack.text = isTicked ? "领取" : "已领取";
        if (txtSurplusTime)
        {
            TimeSpan timeSpan = ShopMonthCardManager.GetSurplusTime();

            txtSurplusTime.text = "月卡剩余时间：" + timeSpan.Days + "天";
        }
    }

    private DateTime nextGetTime;

    /// <summary>
    /// Does nothing while IsTipOnline is true.
    /// </summary>
    private void RefreshNextTime()
    {
        if (IsTipOnline() == false)
        {
            DateTime now = TimeManager.nowTime;
            if (now >= nextGetTime)//下一次时间到了
            {
                Refresh();
                return;
            }
            if (txtNextTime.enabled)
            {
                TimeSpan time = nextGetTime - now;
                string s = string.Empty;
                // Only the Hours, Minutes and Seconds components are used, and seconds appear only
                // when both hours and minutes are 0. Examples: 1 h 5 m 30 s gives hours and
                // minutes, 2 h 0 m 10 s gives hours only, and 0 h 0 m 42 s gives 42 seconds.
                if (time.Hours > 0)
                {
                    s += time.Hours + "时";
                }
                if (time.Minutes > 0)
                {
                    s += time.Minutes + "分";
                }
                if (s == string.Empty)
                {
                    s += time.Seconds + "秒";
                }
                // On the last day the countdown is labeled as the time until the next purchase,
                // otherwise as the time until the next claim.
                if (ShopMonthCardManager.IsLastDay())
                {
                    s = "下次购买倒计时" + s;
                }
                else
                {
                    s = "下次领取倒计时" + s;
                }

                txtNextTime.text = s;

            }
        }
    }

    /// <summary>
    /// True only outside the editor when AV_Manager.IsOnlineTime is false; in the editor it is
    /// always false.
    /// </summary>
    bool IsTipOnline()
    {
        if (Application.isEditor == false)
        {
            if (AV_Manager.IsOnlineTime == false)
            {
                return true;
            }
        }
        return false;
    }

    public void BtnTake()
    {
        if (IsTipOnline())
        {
            ToastManager.Show("网络连接失败，请重试");
        }
        else
        {
            if (ShopMonthCardManager.CanGetToday())
            {
                ShopMonthCardManager.TakeToDay(transform.position);
                SetPurchasedInfo();
            }
            else
            {
                ToastManager.Show("领取时间冷却中");
            }
        }
    }
    public void BtnBuy()
    {
        if (IsTipOnline())
        {
            ToastManager.Show("网络连接失败，请重试");
            return;
        }

        // The flag lives on ShopManager, so it is shared with other purchase paths; each callback
        // clears it.
        if (isPurchasing)
        {
            ToastManager.Show("已经有商品正在购买，请等待");
        }
        else
        {
            ToastManager.Show("订单正在生成中，请稍等");
            isPurchasing = true;
            ShopUnityListener.BuyItem(productId, BuyRMBCallBackSuccess, BuyRMBCallBackFailed);
        }
    }
    private bool isPurchasing
    {
        get
        {
            return Singleton<ShopManager>.instance.isPurchasing;
        }
        set
        {
            Singleton<ShopManager>.instance.isPurchasing = value;
        }
    }

    //--------------------------回调购买
    //回调购买失败
    public void BuyRMBCallBackFailed(Product i, PurchaseFailureReason e)
    {
        string failedStr = e.ToString();
        ToastManager.Show("购买失败：" + failedStr);

        isPurchasing = false;
    }
    public void BuyRMBCallBackSuccess(PurchaseEventArgs i)
    {
        isPurchasing = false;

        // The card is granted before Refresh so the view switches to the purchased state.
        ShopMonthCardManager.TakeMonthCard(transform.position);

        ToastManager.Show("购买成功");

        Refresh();
    }


    void Update()
    {

    }
    [ContextMenu("设置月卡购买时间，往前推1天")]
    public void KMDebug()
    {
        ShopMonthCardManager.TestSetTime();
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
