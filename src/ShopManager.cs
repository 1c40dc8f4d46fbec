/*
 * Handles shop purchases for the singleton shop. BuyItem checks an item with CanBuy and sends it
 * down one of three branches: an RMB payment branch, a gold-confirmation dialog, or an immediate
 * grant. Each grant ends in BuyShopItemSuccess, which charges gems or records cash spent and then
 * applies the item's effect. Boxes follow their own path. BuyShopBox stores the box and a
 * callback, the tip dialog confirms, BuyShopBoxSuccess checks and deducts diamonds, and
 * OpenShopBox credits the contents. Rolled contents are held in gold, diamond and dictOpenBox
 * between OpenShopBoxButDontTake and OpenShopBox, so the UI can show a roll before it is granted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using ZenveRix;

public class ShopManager : Singleton<ShopManager>
{
    /// <summary>
    /// Lock against a second purchase while one is pending. It is set at the start of the RMB
    /// branch and cleared by either store callback or when payment is not started.
    /// </summary>
    public bool isPurchasing=false;
    /// <summary>
    /// UI entry of the item being bought. BuyShopItemSuccess reads its model through curItem and
    /// its transform for the drop position, so BuyItem must set it before any success callback
    /// runs.
    /// </summary>
    UIShopItem curUIItem;
    public bool isTestBox = false;
    /// <summary>
    /// Box chosen by BuyShopBox. BuyShopBoxSuccess reads it later, once the tip dialog confirms.
    /// </summary>
    ModelShopBoxContent curShopBoxModel;

    public delegate void DelBuyShopBox(ModelShopBoxContent m);
    /// <summary>
    /// Static and replaced, not appended, on each BuyShopBox call, so only the latest caller is
    /// notified.
    /// </summary>
    public static DelBuyShopBox eventBuyShopBoxSuccess;

    /// <summary>
    /// Each access reads the current shop data singleton; this class holds no copy of the lists.
    /// </summary>
    public List<ModelShop> rmbItems
    {
        get
        {
            return StaticJson<StaticShop>.Instance().rmbItems;
        }
    }

    public List<ModelShop> gemItems
    {
        get
        {
            return StaticJson<StaticShop>.Instance().gemItems;
        }
    }

    public List<ModelShop> allItems
    {
        get { return StaticJson<StaticShop>.Instance().allItems; }
    }

    public List<ModelShopBoxContent> shopBoxes
    {
        get { return StaticJson<StaticShopBoxContent>.Instance().listModel; }
    }

    /// <summary>
    /// 打开的箱子获得的角色
    /// </summary>
    public Dictionary<ModelRole, int> dictOpenBox { get; private set; }

    /// <summary>
    /// 箱子的钱
    /// </summary>
    public BasicValue gold { get; private set; }
    public BasicValue diamond { get; private set; }

    /// <summary>
    /// Dereferences curUIItem, so it requires BuyItem to have run first.
    /// </summary>
    ModelShop curItem
    {
        get { return curUIItem.modelItem; }
    }
    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="uiItem"></param>
    public void BuyItem(UIShopItem uiItem)
    {
        // Refuses re-entry while the lock is held, so curUIItem cannot be swapped under a pending
        // payment.
        if(isPurchasing) {
            ToastManager.Show("已经有商品正在购买，请等待");
            return;
        }
        curUIItem = uiItem;
        ModelShop model = uiItem.modelItem;
        // On rejection, CanBuy fills error with the message shown in the toast.
        if (model.CanBuy(out string error))
        {
            //消耗的是人民币------------------
            if (model.CashType == ModelShop.ECashType.RMB)
            {
                isPurchasing = true;
                bool payEnabled = false;
                if(payEnabled) {
                    ShopUnityListener.BuyItem(model.productId, BuyRMBCallBackSuccess, BuyRMBCallBackFailed);
                    ToastManager.Show("订单正在生成中，请稍等");
                } else {
                    isPurchasing = false;
                    ToastManager.Show("支付没有启用");
                }
                
            }
            else
            {
                //消耗的是游戏币------------------
                if (model.ItemType == ModelShop.EItemType.Gold)
                {
                    // Gold items get a confirmation dialog, and BuyShopItemSuccess is its
                    // callback. The grant happens only if the player confirms.
                    UITipManager.instance.ShowBuyGold(model, BuyShopItemSuccess);
                }
                else
                {
                    //直接购买
                    BuyShopItemSuccess();
                }
            }
        }
        else
            ToastManager.Show(error);
    }

    /// <summary>
    /// Store failure callback. It shows the reason and releases the purchase lock.
    /// </summary>
    public void BuyRMBCallBackFailed(UnityEngine.Purchasing.Product i, UnityEngine.Purchasing.PurchaseFailureReason e)
    {
        string error = e.ToString();
        ToastManager.Show("购买失败：" + error);
        isPurchasing = false;
    }

    /// <summary>
    /// Store success callback. It grants the item before the lock is released, because
    /// BuyShopItemSuccess still reads curUIItem.
    /// </summary>
    public void BuyRMBCallBackSuccess(UnityEngine.Purchasing.PurchaseEventArgs i)
    {
        BuyShopItemSuccess();
        ToastManager.Show("购买成功");
        isPurchasing = false;
    }

    /// <summary>
    /// Charges first, then grants. Gem-priced items subtract GetCost from diamonds; any other cash
    /// type adds CashValue to the RMB spend statistic and saves it. The switch then applies the
    /// item by its ItemType.
    /// </summary>
    void BuyShopItemSuccess()
    {
        if(curItem!=null) {
            if (curItem.CashType == ModelShop.ECashType.Gem)
            {
                LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, -curItem.GetCost());
            }else {
                LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.RMBCount, curItem.CashValue);
                LocalString<StatisticsData, E_Statistic>.instance.SaveData();
            }

            switch (curItem.ItemType)
            {
                case ModelShop.EItemType.Gem:
                    // The gem amount comes from FloatValue and the number of dropped pieces from a
                    // global parameter; they spawn at the clicked item's position.
                    DropCtrl.Draw(DropType.Gem, curItem.FloatValue, GlobalParms.GetInt("shop_dia_count"), curUIItem.transform.position, true, 80);
                    break;
                case ModelShop.EItemType.EatFood:
                    Singleton<EnemyManager>.instance.CurEnemyDead();
                    break;
                case ModelShop.EItemType.AddDamageForSkill:
                    break;
                case ModelShop.EItemType.Gold:
                    DropCtrl.Draw(DropType.Gold, curItem.GoldValue, 30, curUIItem.transform.position, true, 120f);
                    break;
                case ModelShop.EItemType.RebornCoin:
                    // Scaled by one plus the reborn factor. For example, 100 coins with a factor
                    // of 0.2 becomes 100 × 1.2 = 120; a zero factor leaves the amount as is.
                    BasicValue rebornCoin = curItem.FloatValue;
                    float v = RebornData.RebornCoinFactor();
                    if(v!=0)
                    rebornCoin *= 1 + v;
                    LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.NextRebornCoin, rebornCoin);
                    break;
                case ModelShop.EItemType.ResetCD:
                    break;
                case ModelShop.EItemType.YXJ:
                    LevelData.SubStage();
                    break;
            }
            curItem.Refresh();
        }
        Analytics.CustomEvent("buy_" + curItem.Name);
    }




    #region buy shopbox
    /// <summary>
    /// 买宝箱到成功的流程
    /// </summary>
    public void BuyShopBox(ModelShopBoxContent model, DelBuyShopBox method)
    {
        // Charges nothing here. The dialog calls BuyShopBoxSuccess only when the player confirms.
        curShopBoxModel = model;
        eventBuyShopBoxSuccess = method;
        UITipManager.instance.ShowShopBoxItem(model, BuyShopBoxSuccess);
    }

    void BuyShopBoxSuccess()
    {
        ModelShopBoxContent model = curShopBoxModel;
        //检测小红花数是否足够用来购买改宝箱
        if (model.modelPrice.price > LocalString<HeroData, E_HeroAttribute>.instance.Diamond) {
            ToastManager.Show("小红花不够！！！");
            return;
        }
            

        //扣除小红花
        LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, -model.modelPrice.price);
        // Saves the deduction before the contents are credited.
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();
        //生成宝箱奖励
        OpenShopBox(model, true);//打开宝箱奖励


        //上述步骤都正确的话
        if(eventBuyShopBoxSuccess!=null)
        eventBuyShopBoxSuccess(model);
    }




    /// <summary>
    /// 开宝箱的流程 但不领取 不领取 不领取
    /// </summary>
    public void OpenShopBoxButDontTake(ModelShopBoxContent model)
    {
        // Rolls without crediting. ReInitMoney runs first, then coin, diamond and the role drops
        // are copied into this manager; each call replaces the previous stored roll.
        model.ReInitMoney();
        gold = model.coin;
        diamond = model.diamond;
        dictOpenBox = model.GetDropRole();
    }

    /// <summary>
    /// 购买宝箱固定角色到开箱的流程
    /// </summary>
    /// <param name="model"></param>
    public void OpenShopBox(ModelShopBoxContent model,bool isInit=true)
    {
        // With isInit false, this credits whatever OpenShopBoxButDontTake last stored, so the
        // amounts shown in the UI are the ones granted. An earlier roll is required, or
        // dictOpenBox is null.
        if(isInit) {
            OpenShopBoxButDontTake(model);
        }
        // Only positive amounts are credited.
        if (gold > (BasicValue)0)
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, gold);


        if(diamond>(BasicValue)0)
        LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, diamond);


        // Adds each rolled role with its count to the role data.
        foreach (var item in dictOpenBox)
        {
            LocalString<RoleData, ED_Role>.instance.AddRoleCount(item.Key, item.Value);
        }


        if(dictOpenBox.Count>0)//还没领取时 不清空箱子
            DropManager.NotifyOpenBox(model.templateID, false);

        //保存角色信息
        LocalString<RoleData, ED_Role>.instance.SaveData();

        //确认领取宝箱 清除箱子
        DropManager.NotifyOpenBox(model.templateID, true);//成功后清空
    }

    private void Start()
    {
        
    }
    #endregion

    #region Debug
    /// <summary>
    /// Passes gameObject as the log context, so selecting the message in the Unity console
    /// highlights this object.
    /// </summary>
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion


}
