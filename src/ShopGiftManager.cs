/*
 * Runs the shop gift flow: at startup it loads the first-purchase pack, restores a saved timed
 * pack or rolls at most one new pack a day, then watches the timer. The timed pack's id, role and
 * start time live in the ShopGiftData store, so changes are saved there and announced through the
 * static show, hide and open events. When a timed pack runs out, its successor in the "After"
 * chain is shown, or, with no successor, a random refreshable pack may be rolled. OpenGift pays a
 * bought pack's contents into HeroData and RoleData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using ZenveRix;

public class ShopGiftManager : Singleton<ShopGiftManager>
{
    /// <summary>
    /// Pack id used by the TestAddGift menu entry.
    /// </summary>
    public int testId = 10;
    public ModelShopPackage modelFirst { get; private set; }
    public ModelShopPackage modelOther { get; private set; }

    public delegate void DelOnGift(ModelShopPackage m);
    /// <summary>
    /// Static, so a handler added once hears every instance.
    /// </summary>
    public static DelOnGift eventOnGiftOpen;
    public static DelOnGift eventOnGiftShow;
    public static DelOnGift eventOnGiftHide;

    protected override void Init()
    {
        base.Init();
        int id = 1;
        bool notOther = true;
        // The first pack is held only until the first gift is recorded as taken.
        if (!LocalString<ShopGiftData, ED_ShopGift>.instance.IsGetFirstGift())
        {
            modelFirst = StaticShopPackage.Instance().GetModel(id);
        }

        // A non-zero saved id means a timed pack was active; it is restored with the role id saved
        // next to it, so the same role shows again.
        id = LocalString<ShopGiftData, ED_ShopGift>.instance.GetInt(ED_ShopGift.OtherId);
        if (id != 0)
        {
            int extraRoleId = LocalString<ShopGiftData, ED_ShopGift>.instance.GetInt(ED_ShopGift.OtherParam01);
            modelOther = StaticShopPackage.Instance().GetModel(id);
            ShowGift(modelOther, extraRoleId);
            notOther = false;
        }
        else
        {
            Debug.Log("无其它礼包");
        }

        if (notOther)
        {
            // The daily roll happens only when no timed pack was restored, and at most once per
            // stored day; only the day of the month is stored and compared.
            if (LocalString<ShopGiftData, ED_ShopGift>.instance.GetInt(ED_ShopGift.NoGiftDay) != TimeManager.nowTime.Day)
            {
                LocalString<ShopGiftData, ED_ShopGift>.instance.SetData(ED_ShopGift.NoGiftDay, TimeManager.nowTime.Day.ToString());

                List<ModelShopPackage> listPackage = new List<ModelShopPackage>();
                List<ModelShopPackage> listModel = StaticShopPackage.Instance().listModel;
                // Index 0 is skipped, so the first pack never joins the daily pool; if no other
                // pack can refresh, no pack is chosen.
                for (int i = 1; i < listModel.Count; i++)
                {
                    if (listModel[i].CanRefresh)
                    {
                        listPackage.Add(listModel[i]);
                    }
                }
                ModelShopPackage lastGift = listPackage.Count > 0 ? listPackage[UnityEngine.Random.Range(0, listPackage.Count)] : null;

                // The chosen pack appears only if the roll against its Rare value succeeds; a type
                // 2 pack is never shown, though the day is still used up.
                if (lastGift != null && KMTools.OddsByFloat(lastGift.Rare))
                {
                    id = lastGift.templateID;
                    if (lastGift.PackageType != 2)
                    {
                        ShowNewOtherGift(id);
                    }
                    Debug.Log("每日刷新的逻辑");
                }
                else
                {
                    Debug.Log("刷新规则机率小，导致没有商品");
                }
            }
        }
    }

    void Start()
    {
        // Paired with OnDestroy so the timer stops calling a destroyed manager.
        TimeManager.eventOnTimming += TimeCount;
    }

    void OnDestroy()
    {
        TimeManager.eventOnTimming -= TimeCount;
    }

    void TimeCount(float second)
    {
        // 开启了其它礼包，并且到时间了
        if (modelOther != null && modelOther.GetHasTime(LocalString<ShopGiftData, ED_ShopGift>.instance.GetData(ED_ShopGift.OtherStartTime)) == 0)
        {
            //移除其它礼包
            Debug.Log("Other 礼包结束");
            TimeOverOtherGift();
        }
    }

    void OpenFirstGift()
    {
        // Once saved, CanBuy for id 1 (with a zero column) turns false and later startups skip
        // modelFirst.
        LocalString<ShopGiftData, ED_ShopGift>.instance.SetData(ED_ShopGift.IsGetFirstGift, "1");
        LocalString<ShopGiftData, ED_ShopGift>.instance.SaveData();
    }

    void ShowNewOtherGift(int id)
    {
        modelOther = StaticShopPackage.Instance().GetModel(id);
        // Init with no role id picks a fresh featured role, whose id is then saved with the pack.
        modelOther.Init();
        int extraRoleId = 0;
        if (modelOther.modelRole != null)
        {
            extraRoleId = modelOther.modelRole.templateID;
        }
        LocalString<ShopGiftData, ED_ShopGift>.instance.ShowOtherGift(id, extraRoleId);
        LocalString<ShopGiftData, ED_ShopGift>.instance.SaveData();
        // Shown once its buys are reset, with the role chosen above.
        ShowGift(modelOther, extraRoleId);
    }

    void OpenOtherGift(ModelShopPackage model)
    {
        // Counts purchases of the timed pack; once the count reaches the row's Count, the store's
        // OpenOtherGift is called with the pack id.
        LocalString<ShopGiftData, ED_ShopGift>.instance.AddInt(ED_ShopGift.OtherBuyCount, 1);
        int buyCount = LocalString<ShopGiftData, ED_ShopGift>.instance.GetInt(ED_ShopGift.OtherBuyCount);
        if (buyCount < model.BuyCount)
        {
            Debug.Log("商品是否刷新");
        }
        else
        {
            LocalString<ShopGiftData, ED_ShopGift>.instance.OpenOtherGift(model.templateID);
        }

        LocalString<ShopGiftData, ED_ShopGift>.instance.SaveData();
    }

    void TimeOverOtherGift()
    {
        // The expiry moment is the saved start time plus KeepSecond, passed to the store as
        // DateTime ticks.
        DateTime startTime = TimeManager.GetDateTime(LocalString<ShopGiftData, ED_ShopGift>.instance.GetData(ED_ShopGift.OtherStartTime));
        startTime = startTime.AddSeconds(modelOther.KeepSecond);
        LocalString<ShopGiftData, ED_ShopGift>.instance.SetTimeOverGift(modelOther.templateID, startTime.Ticks.ToString());
        // Clearing the saved id keeps the next startup from restoring this pack.
        LocalString<ShopGiftData, ED_ShopGift>.instance.SetData(ED_ShopGift.OtherId,"0");

        ModelShopPackage tempModel = modelOther;
        // Cleared before the hide event and SetNextId: TimeCount stops firing for it, and
        // SetNextId's random roll only runs when no timed pack is active.
        modelOther = null;
        if(eventOnGiftHide != null)
        {
            eventOnGiftHide.Invoke(tempModel);
        }

        SetNextId(tempModel);
        LocalString<ShopGiftData, ED_ShopGift>.instance.SaveData();
    }

    void ShowGift(ModelShopPackage model, int otherRoleId = 0)
    {
        // Init runs before the show event, so handlers see the role and box already set.
        model.Init(otherRoleId);
        if (eventOnGiftShow != null)
        {
            eventOnGiftShow.Invoke(model);
        }
    }

    /// <summary>
    /// 当前id的礼包不可用，检查下一个
    /// </summary>
    ModelShopPackage CheckNextFloor(ModelShopPackage model)
    {
        // Follows the "After" chain to the first buyable pack, returning null when the chain ends;
        // e.g. A not buyable with A→B buyable returns B.
        if(model == null) { return null; }
        if(model.CanBuy) { return model; }
        ModelShopPackage next = model.nextModel;
        return CheckNextFloor(next);
    }

    void SetNextId(ModelShopPackage model)
    {
        ModelShopPackage next = null;
        if (model != null)
        {
            next = model.nextModel;
        }
        int id = 0;
        if (next != null )
        {
            // A type 2 successor is swapped for the first buyable pack down the chain; other
            // successors are used as they are, buyable or not.
            if(next.PackageType == 2)
            {
                next = CheckNextFloor(next);
            }
            if (next != null)
            {
                id = next.templateID;
            }
        }
        else if(modelOther == null)
        {
            // 没有下一个
            List<ModelShopPackage> listPackage = new List<ModelShopPackage>();
            // With no successor and no active timed pack, a random refreshable pack may be rolled,
            // as in the startup daily roll.
            List<ModelShopPackage> listModel = StaticShopPackage.Instance().listModel;
            for (int i = 1; i < listModel.Count; i++)
            {
                if (listModel[i].CanRefresh)
                {
                    listPackage.Add(listModel[i]);
                }
            }
            // Same empty-pool case as the daily roll: with no refreshable pack none is chosen.
            next = listPackage.Count > 0 ? listPackage[UnityEngine.Random.Range(0, listPackage.Count)] : null;
            if (next != null && KMTools.OddsByFloat(next.Rare))
            {
                id = next.templateID;
            }
            else
            {
                Debug.Log("刷新规则机率小，导致没有商品");
            }
        }
        Debug.Log("下一个礼包 id 为" + id);
        // Id 0 means nothing follows; a type 2 pack found here is only logged, not shown.
        if (id != 0)
        {
            ModelShopPackage nextPackage = StaticShopPackage.Instance().GetModel(id);
            if (nextPackage.PackageType != 2)
            {
                ShowNewOtherGift(id);
            }
            Debug.Log("刷新了新的礼包 " + nextPackage.Name);
        }
    }

    public void OpenGift(UIShopPackageItem item)
    {
        ModelShopPackage model = item.model;
        // Rolls the contents first, since the payouts below read the dictRole and dictMoney that
        // OpenGift fills.
        model.OpenGift();
        // Type 1 marks the first gift as taken; every other type counts toward the timed pack's
        // buy limit.
        if(model.PackageType == 1)
        {
            OpenFirstGift();
        }
        else
        {
            OpenOtherGift(model);
        }

        // CashType 2 costs diamonds, CashValue of them subtracted here; other cash types are not
        // charged in this method.
        if(model.CashType == 2)
        {
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, -new BasicValue(model.CashValue));
        }
        // Fixed coin and diamonds from the row come on top of any rolled money below.
        if(model.bvCoin > 0)
        {
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, model.bvCoin);
        }
        if(model.bvDiamond > 0)
        {
            LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, model.bvDiamond);
        }
        Dictionary<ModelRole, int> dictRole = model.dictRole;
        if (dictRole.Count > 0)
        {
            foreach (var item2 in dictRole)
            {
                LocalString<RoleData, ED_Role>.instance.AddRoleCount(item2.Key, item2.Value);
            }
            LocalString<RoleData, ED_Role>.instance.SaveData();
        }

        Dictionary<SpriteRes.ResType, string> dictMoney = model.dictMoney;
        if (dictMoney.Count > 0)
        {
            foreach (var item2 in dictMoney)
            {
                if (item2.Key == SpriteRes.ResType.Gold)
                {
                    LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Gold, new BasicValue(item2.Value));
                }
                else if(item2.Key == SpriteRes.ResType.Gem)
                {
                    LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.Diamond, new BasicValue(item2.Value));
                }
                else if (item2.Key == SpriteRes.ResType.Reborn)
                {
                    // Reborn amounts grow by the reborn factor; e.g. 100 with a factor of 0.2
                    // becomes 120.
                    BasicValue b = new BasicValue(item2.Value);
                    float f = RebornData.RebornCoinFactor();
                    if (f != 0)
                    {
                        b *= 1 + f;
                    }

                    LocalString<HeroData, E_HeroAttribute>.instance.AddBasicValue(E_HeroAttribute.NextRebornCoin, b);
                }
            }
        }

        Debug.Log("打开了礼包 " + model.Name + " 总有角色数：" + model.dictRole.Count);

        // The event name includes the pack's display name, so for ids 11 to 16 it carries the role
        // name too.
        UnityEngine.Analytics.Analytics.CustomEvent("buy_gift_" + model.Name);
        // Only packs flagged showBox count toward the opened-box statistic.
        if (model.ShowBox)
        {
            LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.OpenBoxCount, 1);
            LocalString<StatisticsData, E_Statistic>.instance.SaveData();

        }

        // Hero data is saved once here, after all gold and diamond changes.
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();

        if (eventOnGiftOpen != null)
        {
            eventOnGiftOpen.Invoke(model);
        }
    }

    /// <summary>
    /// 添加一个其它礼包
    /// </summary>
    [ContextMenu("添加随机一个礼包")]
    void TestAddRandom()
    {
        // Uses GetRandomModel, which never picks index 0 of the pack list.
        ShowNewOtherGift(StaticShopPackage.Instance().GetRandomModel().templateID);
    }

    [ContextMenu("添加固定一个礼包")]
    void TestAddGift()
    {
        ShowNewOtherGift(testId);
    }

    public void KMDebug()
    {
        // Passing gameObject lets the Unity console highlight this object when the entry is
        // clicked.
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
