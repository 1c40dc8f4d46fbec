/*
 * Drives the shop and ad code of the running game from xUnit facts. Most tests start a played
 * save, set an exact gem balance through the Gems property, press or click named UI handlers, then
 * check HeroData, RoleData, PlayerPrefs and the text that TestGame.Show prints. Other facts call
 * DropManager, ShopGiftManager, ShopMonthCardManager, AdsDataManager and TimeManager directly to
 * check timers and counters. Time rules are reached by writing back-dated tick strings into the
 * save instead of waiting. Static switches that a test changes are put back in finally blocks.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using ZenveRix;

/// <summary>The shop (items, boxes, free box, gift packs, month card) and the ads, from the shop window on screen.</summary>
public class ShopJobTests
{
	/// <summary>
	/// Gets and sets the gem balance; the setter swaps in a whole new BasicValue, so a test can pin
	/// an exact balance such as 19, one below a 20-gem price.
	/// </summary>
	static int Gems
	{
		get { return HeroData.instance.Diamond; }
		set { HeroData.instance.SetBasicValue(E_HeroAttribute.Diamond, new BasicValue(value)); }
	}

	/// <summary>
	/// Sums the count of every owned role, so duplicates count too and each card granted raises the
	/// total by one.
	/// </summary>
	static int Cards
	{
		get { return RoleData.instance.hasRoles.Sum(r => r.count); }
	}

	/// <summary>A played save with the drops of its first building landed.</summary>
	static void Start()
	{
		TestGame.StartPlayedGame();
		// Five seconds of frames are run before a test records its starting balances.
		EngineHost.RunSeconds(5);
	}

	/// <summary>A timed pack the daily roll drew, as the next start of the Game scene shows it.</summary>
	static void DrawnPack(int id)
	{
		ShopGiftData.instance.ShowOtherGift(id, 0);
		// Reloading the Game scene rebuilds the shop window with the drawn pack, so the
		// UIShopPackageItem that Live finds belongs to it.
		TestGame.Load("Game");
	}

	static T Live<T>(Func<T, bool> which) where T : Component
	{
		// FindObjects can return inactive objects too, so only those active in the hierarchy that
		// also match the predicate are taken; First throws when none match.
		return EngineHost.FindObjects(typeof(T)).Cast<T>().First(c => c.gameObject.activeInHierarchy && which(c));
	}

	[Fact]
	public void GemItemBuysGoldAndIsRefusedWithoutGems()
	{
		Start();
		Gems = 100;
		BasicValue gold = HeroData.instance.Gold;
		// The click opens a confirmation tip and BtnLeft accepts it; the 20-gem price takes 100
		// down to 80.
		TestGame.Click("item_一小袋现金/btnObj");
		TestGame.Press("UITipManager.BtnLeft");
		EngineHost.RunSeconds(5);
		Assert.Equal(80, Gems);
		Assert.True(HeroData.instance.Gold > gold);
		Assert.Contains("textGem: 80", TestGame.Show());
		// At 19 gems, one short of 20, the item is refused with a tip, no confirmation opens and
		// the balance stays put.
		Gems = 19;
		TestGame.Click("item_一小袋现金/btnObj");
		Assert.Contains("小红花不够", TestGame.Show());
		Assert.False(TestGame.Find<UITipManager>().gameObject.activeSelf);
		// This item costs money, not gems; with payment off it is refused, and isPurchasing
		// staying false shows that no purchase was left open.
		TestGame.Click("item_一小袋小红花/btnObj");
		Assert.Contains("支付没有启用", TestGame.Show());
		Assert.False(ShopManager.instance.isPurchasing);
		Assert.Equal(19, Gems);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void ShopItemPricesAndChecks()
	{
		TestGame.StartPlayedGame();
		ModelShop gold = StaticShop.Instance().allItems.First(m => m.templateID == 4);
		ModelShop gems = StaticShop.Instance().allItems.First(m => m.templateID == 1);
		// Template 4 is gold priced at 20 gems; template 1 is priced in RMB at 6.
		Assert.Equal(ModelShop.EItemType.Gold, gold.ItemType);
		Assert.Equal(20, gold.GetCost().intValue);
		Assert.Equal(ModelShop.ECashType.RMB, gems.CashType);
		Assert.Equal(6, gems.GetCost().intValue);
		// CanBuy is checked on both sides of the price: 20 gems pass, 19 fail with the tip, while
		// the RMB item passes because gems don't pay for it.
		Gems = 20;
		Assert.True(gold.CanBuy(out string tip));
		Gems = 19;
		Assert.False(gold.CanBuy(out tip));
		Assert.Equal("小红花不够", tip);
		Assert.True(gems.CanBuy(out tip));
		// Item 5's gold is derived: five times the coin drop of boss level 5.
		Assert.Equal((LevelData.instance.GetCoinDropByBossLevel5() * 5f).GetDouble(), StaticShop.Instance().allItems.First(m => m.templateID == 5).GoldValue.GetDouble());
	}

	[Fact]
	public void ShopBoxGrantsDancerCards()
	{
		Start();
		Gems = 1000;
		// The 30-gem box confirms through the tip and grants 6 dancer cards in all.
		TestGame.Press("UIShopBoxItem.OnClick");
		TestGame.Press("UITipManager.BtnLeft");
		Assert.Equal(6, Cards);
		Assert.True(UIBoxContentPanel.instance.gameObject.activeSelf);
		// Paid 30, got the box's gems; the first "open a box" mission pays up to 5 more.
		Assert.InRange(Gems - (1000 - 30 + ShopManager.instance.diamond.intValue), 0, 5);
		// At 29 gems the box is refused and neither cards nor gems change.
		Gems = 29;
		TestGame.Press("UIShopBoxItem.OnClick");
		TestGame.Press("UITipManager.BtnLeft");
		Assert.Contains("小红花不够", TestGame.Show());
		Assert.Equal(6, Cards);
		Assert.Equal(29, Gems);
		// The 300-gem box pays as many cards as its tile shows, its guaranteed top cards among them.
		Gems = 1000;
		Assert.Contains("prbBoxItem(Clone)/txtPrice: 300\nCanvas/UIShopCtrl/parentBox/prbBoxItem(Clone)/txtSumCount: x16", TestGame.Show());
		TestGame.Press("prbBoxItem(Clone)#3:UIShopBoxItem.OnClick");
		TestGame.Press("UITipManager.BtnLeft");
		// 6 cards from the first box plus the 16 shown on the tile.
		Assert.Equal(6 + 16, Cards);
	}

	[Fact]
	public void ShopBoxContentParsing()
	{
		DropBox_StepContent content = new DropBox_StepContent("16,3,1|2,6", true);
		// The text maps in order to sum 16, needCount 3, needHighCount 1, q1Max 2, q2Max 6;
		// needRareCount is not in the text but derived, 12 here.
		Assert.Equal(new[] { 16, 3, 1, 2, 6 }, new[] { content.sum, content.needCount, content.needHighCount, content.q1Max, content.q2Max });
		Assert.Equal(12, content.needRareCount);
		// With no third field before "|", needHighCount is 0.
		content = new DropBox_StepContent("6,0|0,2", true);
		Assert.Equal(0, content.needHighCount);
	}

	[Fact]
	public void FreeBoxOpensThenWaits()
	{
		TestGame.StartPlayedGame();
		// The first free box opens at once and grants cards; a second press the same hour is
		// refused with nothing granted.
		TestGame.Press("UIDropBoxItem.BtnOpenFreeBoxByStorePanel");
		int cards = Cards;
		Assert.True(cards > 0);
		Assert.True(UIBoxContentPanel.instance.gameObject.activeSelf);
		TestGame.Press("UIDropBoxItem.BtnOpenFreeBoxByStorePanel");
		Assert.Contains("时间未到", TestGame.Show());
		Assert.Equal(cards, Cards);
		EngineHost.RunSeconds(1);
		// One second in, the countdown shows 0 hours 59 minutes, so the wait is one hour.
		Assert.Contains("txtTime: 0小时59分", TestGame.Show());
	}

	[Fact]
	public void FreeBoxWaitsFreeBoxTime()
	{
		TestGame.StartPlayedGame();
		Assert.True(DropManager.instance.CanOpenFreeBox());
		DropManager.instance.OpenFreeBox();
		Assert.False(DropManager.instance.CanOpenFreeBox());
		// Opened 59 minutes ago is still shut and the red point stays 0; at 61 minutes the box is
		// open again, and the red point is raised on the next second of frames.
		SetFreeOpened(-59);
		Assert.False(DropManager.instance.CanOpenFreeBox());
		EngineHost.RunSeconds(1);
		Assert.Equal(0, RedPointData.instance.GetData(ED_RedPoint.ShopNewFreeBox));
		SetFreeOpened(-61);
		Assert.True(DropManager.instance.CanOpenFreeBox());
		EngineHost.RunSeconds(1);
		Assert.Equal(1, RedPointData.instance.GetData(ED_RedPoint.ShopNewFreeBox));
	}

	static void SetFreeOpened(int minutes)
	{
		// Stores the open time as a tick string in FreeTimeCount, shifted by the given minutes
		// from now.
		HeroData.instance.SetData(E_HeroAttribute.FreeTimeCount, TimeManager.nowTime.AddMinutes(minutes).Ticks.ToString());
	}

	[Fact]
	public void GiftPacksFollowTheirRules()
	{
		Start();
		int gems = Gems;
		TestGame.Press("UIShopPackageItem.OnClick");
		// The first-charge pack is refused until RMBCount reaches 6; then it grants dancer 110001
		// up to 10 cards and 100 gems, and leaves the shop.
		Assert.Contains("未满6元领取", TestGame.Show());
		StatisticsData.instance.AddInt(E_Statistic.RMBCount, 6);
		TestGame.Press("UIShopPackageItem.OnClick");
		Assert.Equal(10, RoleData.instance.GetRole(110001).count);
		Assert.True(ShopGiftData.instance.IsGetFirstGift());
		Assert.Equal(gems + 100, Gems);
		Assert.DoesNotContain("首充礼包", TestGame.Show());
		// A timed pack for gems (50, three times), drawn by the daily roll.
		DrawnPack(5);
		UIShopPackageItem pack = Live<UIShopPackageItem>(i => i.model?.templateID == 5);
		// Pack 5 costs 50 gems: 49 is refused; from 200, three buys leave 50, and a fourth is
		// refused as sold out.
		Gems = 49;
		pack.OnClick();
		Assert.Contains("你的现金不足", TestGame.Show());
		Gems = 200;
		BasicValue gold = HeroData.instance.Gold;
		for (int i = 0; i < 3; i++)
		{
			pack.OnClick();
			TestGame.Press("UITipManager.BtnLeft");
		}
		Assert.Equal(50, Gems);
		Assert.True(HeroData.instance.Gold > gold);
		pack.OnClick();
		Assert.Contains("商品已售罄", TestGame.Show());
		Assert.Equal(50, Gems);
		// A role pack tops its role up to its share out of the elite box, which still holds 10 cards in all.
		DrawnPack(11);
		pack = Live<UIShopPackageItem>(i => i.model?.templateID == 11);
		int cards = Cards;
		Gems = 1000;
		// Seeding Unity's random makes the elite box draw repeatable; whatever is drawn, 10 cards
		// are added.
		UnityEngine.Random.InitState(8);
		pack.OnClick();
		TestGame.Press("UITipManager.BtnLeft");
		Assert.Equal(cards + 10, Cards);
	}

	[Fact]
	public void TimedPackEndsAndHandsOnToTheNext()
	{
		TestGame.StartPlayedGame();
		DrawnPack(5);
		ModelShopPackage pack = ShopGiftManager.instance.modelOther;
		Assert.Equal(3600, pack.KeepSecond);
		// Started 3590 of 3600 seconds ago leaves about 10 seconds; the range 1 to 10 allows for
		// frames already run, and 2 more seconds keep pack 5 showing.
		string start = TimeManager.nowTime.AddSeconds(-3590).Ticks.ToString();
		ShopGiftData.instance.SetData(ED_ShopGift.OtherStartTime, start);
		Assert.InRange(pack.GetHasTime(start), 1, 10);
		EngineHost.RunSeconds(2);
		Assert.Equal(5, ShopGiftManager.instance.modelOther.templateID);
		// Bought once; the next pack shows its own full buys.
		Gems = 200;
		TestGame.Press("gift1:UIShopPackageItem.OnClick");
		TestGame.Press("UITipManager.BtnLeft");
		Assert.Contains("gift1/txtButCount: 2/3", TestGame.Show());
		// Started 3601 seconds ago, pack 5 has ended: pack 6 takes over, pack 5's refresh time is
		// set to start plus 3600, and gift1 shows pack 6's full 1 of 1 buys.
		start = TimeManager.nowTime.AddSeconds(-3601).Ticks.ToString();
		ShopGiftData.instance.SetData(ED_ShopGift.OtherStartTime, start);
		EngineHost.RunSeconds(2);
		Assert.Equal(6, ShopGiftManager.instance.modelOther.templateID);
		Assert.Equal(TimeManager.GetDateTime(start).AddSeconds(3600).Ticks.ToString(), ShopGiftData.instance.GetData(ED_ShopGift.RefreshTimeId5));
		Assert.False(pack.CanRefresh);
		Assert.Contains("gift1/txtButCount: 1/1", TestGame.Show());
		// The last of the chain ends while every pack cools down: none follows.
		for (int id = 2; id <= 16; id++)
		{
			ShopGiftData.instance.SetTimeOverGift(id, TimeManager.nowTime.Ticks.ToString());
		}
		ShopGiftData.instance.SetData(ED_ShopGift.OtherStartTime, TimeManager.nowTime.AddSeconds(-3601).Ticks.ToString());
		EngineHost.RunSeconds(2);
		Assert.Null(ShopGiftManager.instance.modelOther);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void MonthCardPaysOnlyWhenBought()
	{
		Start();
		int gems = Gems;
		UIShopMonthCardCtrl card = TestGame.Find<UIShopMonthCardCtrl>();
		// A buy that never completes shows the failure after two frames and changes nothing;
		// CompletePurchaseForTest then finishes the second buy for the MonthCardFix30 product.
		card.BtnBuy();
		EngineHost.RunFrames(2);
		Assert.Contains("购买失败", TestGame.Show());
		Assert.True(ShopMonthCardManager.CanBuy());
		Assert.Equal(gems, Gems);
		card.BtnBuy();
		UnityPurchasing.CompletePurchaseForTest("MonthCardFix30");
		EngineHost.RunSeconds(5);
		Assert.False(ShopMonthCardManager.CanBuy());
		// Gems drawn as more items than drop_draw_max are rounded item by item (1300 as 30 x 43).
		Assert.Equal(gems + 1290, Gems);
		// The 30-RMB card counts toward RMBCount.
		Assert.Equal(30, StatisticsData.instance.GetInt(E_Statistic.RMBCount));
		gems = Gems;
		// A day's take pays 150 gems; a second take the same day is refused and pays nothing.
		TestGame.Press("UIShopMonthCardCtrl.BtnTake");
		EngineHost.RunSeconds(5);
		Assert.Equal(gems + 150, Gems);
		TestGame.Press("UIShopMonthCardCtrl.BtnTake");
		Assert.Contains("领取时间冷却中", TestGame.Show());
		Assert.Equal(gems + 150, Gems);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void MonthCardDatesAndOfflineCheck()
	{
		TestGame.StartPlayedGame();
		ShopMonthCardManager.TakeMonthCard(Vector3.zero);
		// Taking the card and then today's share leaves nothing to take today.
		ShopMonthCardManager.TakeToDay(Vector3.zero);
		Assert.False(ShopMonthCardManager.CanGetToday());
		int days = ShopMonthCardManager.GetSurplusTime().Days;
		// TestSetTime acts as a day passing: today's share is open again and one fewer day is
		// left.
		ShopMonthCardManager.TestSetTime();
		Assert.True(ShopMonthCardManager.CanGetToday());
		Assert.Equal(days - 1, ShopMonthCardManager.GetSurplusTime().Days);
		DateTime bought = ShopMonthCardManager.GetBuyTime();
		// Bought 28 days ago still blocks a new card; 29 days ago allows one.
		HeroData.instance.SetData(E_HeroAttribute.BuyMonthCardTime, bought.AddDays(-28).Ticks.ToString());
		Assert.False(ShopMonthCardManager.CanBuy());
		HeroData.instance.SetData(E_HeroAttribute.BuyMonthCardTime, bought.AddDays(-29).Ticks.ToString());
		Assert.True(ShopMonthCardManager.CanBuy());
		// The static IsOnlineTime property is flipped by reflection; offline, IsMainTime is false
		// and buying is refused before any purchase starts, and finally turns it back on for later
		// facts.
		typeof(AV_Manager).GetProperty("IsOnlineTime").SetValue(null, false);
		try
		{
			Assert.False(ShopMonthCardManager.IsMainTime);
			TestGame.Press("UIShopMonthCardCtrl.BtnBuy");
			Assert.Contains("网络连接失败", TestGame.Show());
			Assert.False(ShopManager.instance.isPurchasing);
		}
		finally
		{
			typeof(AV_Manager).GetProperty("IsOnlineTime").SetValue(null, true);
		}
	}

	[Fact]
	public void AdRewardPaysAfterTheAdFinishes()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("UIDropBoxItem.BtnOpenFreeBoxByStorePanel");
		int cards = Cards;
		// The overlay is the first child of UIAdSafeCtrl; right after the reroll it covers the
		// screen and nothing is paid yet, then after two frames it hides, cards arrive and
		// OneWayAdCount becomes 1.
		GameObject overlay = TestGame.Find<UIAdSafeCtrl>().transform.GetChild(0).gameObject;
		Program.Click("goRerollByFree_Step/BtnReroll");
		Assert.True(overlay.activeSelf);
		Assert.Equal(cards, Cards);
		EngineHost.RunFrames(2);
		Assert.False(overlay.activeSelf);
		Assert.True(Cards > cards);
		Assert.Equal(1, PlayerPrefs.GetInt("OneWayAdCount"));
	}

	[Fact]
	public void OneAdAtATimeThenPolymerPastTheOneWayCount()
	{
		TestGame.StartPlayedGame();
		int paid = 0;
		Action pay = () => paid++;
		// Two reward ads asked back to back pay once, and only one is counted.
		AdsDataManager.instance.ShowAwardAd(pay);
		AdsDataManager.instance.ShowAwardAd(pay);
		EngineHost.RunFrames(2);
		Assert.Equal(1, paid);
		Assert.Equal(1, PlayerPrefs.GetInt("OneWayAdCount"));
		// At a OneWayAdCount of 10 the mission ad still pays, but the count does not go up.
		PlayerPrefs.SetInt("OneWayAdCount", 10);
		AdsDataManager.instance.ShowMissionInter(pay);
		EngineHost.RunFrames(2);
		Assert.Equal(2, paid);
		Assert.Equal(10, PlayerPrefs.GetInt("OneWayAdCount"));
	}

	[Fact]
	public void OneWayAdCountResetsOnceADay()
	{
		TestGame.StartPlayedGame();
		// Server time at start-up is now minus the real time since start; deleting TimeKey makes
		// the first refresh count as a new day, which resets the count to 0.
		DateTime server = TimeManager.nowTime.AddSeconds(-Time.realtimeSinceStartup);
		PlayerPrefs.DeleteKey(TimeManager.TimeKey);
		PlayerPrefs.SetInt("OneWayAdCount", 10);
		try
		{
			TimeManager.RefreshCurTime(server);
			Assert.Equal(0, PlayerPrefs.GetInt("OneWayAdCount"));
			PlayerPrefs.SetInt("OneWayAdCount", 5);
			// Ten minutes later is the same day, so 5 stays; a day and ten minutes later resets it
			// again.
			TimeManager.RefreshCurTime(server.AddMinutes(10));
			Assert.Equal(5, PlayerPrefs.GetInt("OneWayAdCount"));
			TimeManager.RefreshCurTime(server.AddDays(1).AddMinutes(10));
			Assert.Equal(0, PlayerPrefs.GetInt("OneWayAdCount"));
		}
		finally
		{
			// Puts the clock back to the start-up time so later facts are not a day ahead.
			TimeManager.RefreshCurTime(server);
		}
	}
}
