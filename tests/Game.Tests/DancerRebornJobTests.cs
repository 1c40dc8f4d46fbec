using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Dancers on floors and their upgrade, floor crises, the sponsor angel, the milk wheel,
/// the offline reward, funding rounds (reborn) and the funding shop.
/// </summary>
public class DancerRebornJobTests
{
	/// <summary>
	/// Quits, then starts again as if the quit had been the given seconds ago: the save's time
	/// stamps (quit time, wheel start) are written that much earlier, as the game's save holds them.
	/// The game's clock in the same process restarts from the server time it last had, so the time
	/// this run lasted is taken off too.
	/// </summary>
	static void StartLater(double seconds)
	{
		seconds += Time.realtimeSinceStartup;
		EngineHost.Quit();
		EngineHost.Reset();
		Dictionary<string, string> save = JsonSerializer.Deserialize<Dictionary<string, string>>(PlayerPrefs.GetString("HeroData"));
		foreach (string key in new[] { "OfflineTime", "OfflineTimeByMain", "WheelStartTime" })
		{
			save[key] = new DateTime(long.Parse(save[key])).AddSeconds(-seconds).Ticks.ToString();
		}
		HeroData.instance.ExternalLoad(JsonSerializer.Serialize(save));
		TestGame.Load("Game");
	}

	/// <summary>Opens the funding window with the main bar's button.</summary>
	static void OpenFunding()
	{
		((UIBtnOpenWindow)EngineHost.FindObjects(typeof(UIBtnOpenWindow)).Find(b => b.name == "RebornBtn")).OnClick();
		EngineHost.RunFrames(2);
	}

	static UIRoleItem Card(int roleId)
	{
		return (UIRoleItem)EngineHost.FindObjects(typeof(UIRoleItem)).FindLast(c => c.gameObject.activeInHierarchy && c.name == "Role_" + roleId);
	}

	static ModelRole Role(int id, int cards)
	{
		ModelRole role = RoleData.instance.GetRole(id);
		RoleData.instance.AddRoleCount(role, cards);
		return role;
	}

	static ModelRole Worker(int floor)
	{
		return FloorData.instance.units[floor].modelRole;
	}

	[Fact]
	public void DancerIsPutOnAFloorAndTakenOff()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("FloorView_Build.BtnUnlock");
		ModelRole jie = Role(110001, 1);
		Role(110002, 1);
		TestGame.Press("FloorView_Normal.BtnOpenSelectRole");
		Card(110001).BtnRoleItemByUIFloorSelectRole();
		Card(110001).BtnSelectByUIFloorSelectRole();
		EngineHost.RunFrames(10);
		Assert.Same(jie, Worker(0));
		Assert.Contains("@0|110001|", PlayerPrefs.GetString("RoleData"));
		TestGame.Press("FloorView_Normal.BtnOpenSelectRole");
		TestGame.Press("UIFloorSelectRole.BtnWorkOffCur");
		Assert.Null(Worker(0));
		Assert.Equal(-1, jie.attribution);
		// Taking the worker off an empty floor changes nothing.
		TestGame.Press("UIFloorSelectRole.BtnWorkOffCur");
		Assert.Null(Worker(0));
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void RoleListPicksTheFirstDancerAndMovesTheWorkerOffForTheNextOne()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("FloorView_Build.BtnUnlock");
		Role(110001, 1);
		Role(110002, 1);
		TestGame.Press("FloorView_Normal.BtnOpenDetail");
		TestGame.Press("Role_Null:UIRoleItem.BtnWindowByFloor");
		UIRoleList list = TestGame.Find<UIRoleList>();
		UIRoleItem[] cards = list.GetComponentsInChildren<UIRoleItem>();
		// Nobody works the floor yet: the first card is the one picked.
		TestGame.Press("UIRoleList.BtnOffOnWork");
		Assert.Same(cards[0].model, Worker(0));
		TestGame.Click("goParent/" + cards[1].name);
		TestGame.Press("UIRoleList.BtnOffOnWork");
		Assert.Same(cards[1].model, Worker(0));
		Assert.Equal(-1, cards[0].model.attribution);
		TestGame.Press("UIRoleList.BtnOffOnWork");
		Assert.Null(Worker(0));
		Assert.Equal(-1, cards[1].model.attribution);
	}

	[Fact]
	public void DancerUpgradeSpendsCardsAndRebornCoin()
	{
		TestGame.StartPlayedGame();
		ModelRole jie = Role(110001, 2);
		UIPopupCtrl.instance.ShowRolePanel();
		EngineHost.RunFrames(2);
		Card(110001).BtnRoleItemByPnlRoleListByBuildCtrl();
		// No reborn coin yet: refused.
		Card(110001).BtnUpgrade();
		Assert.Equal(1, jie.level);
		Assert.Contains("融资币不够", TestGame.Show());
		HeroData.instance.AddBasicValue(E_HeroAttribute.RebornCoin, new BasicValue(100));
		Card(110001).BtnUpgrade();
		Assert.Equal(2, jie.level);
		Assert.Equal(0, jie.count);
		Assert.Equal(60, HeroData.instance.rebornCoin.GetDouble());
		Assert.Contains("Lv:2", TestGame.Show());
		Assert.Contains("\"RebornCoin\":\"60\"", PlayerPrefs.GetString("HeroData"));
		// The cards are spent: refused again.
		Card(110001).BtnUpgrade();
		Assert.Equal(2, jie.level);
		Assert.Contains("前置卡牌数量不够", TestGame.Show());
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void FloorCrisisComesOnItsTimerAndTwentyTapsResolveIt()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("FloorView_Build.BtnUnlock");
		Assert.Equal(0, FloorCaseManager.instance.CaseCount);
		// An hour away runs the crisis timer many times over, but the one open floor gets one crisis.
		StartLater(3600);
		ModelFloor floor = FloorData.instance.units[0];
		Assert.True(floor.HasCase());
		Assert.Equal(1, FloorCaseManager.instance.CaseCount);
		for (int i = 0; i < 19; i++)
		{
			TestGame.Press("FloorViewCase.BtnClick");
		}
		Assert.True(floor.HasCase());
		TestGame.Press("FloorViewCase.BtnClick");
		Assert.False(floor.HasCase());
		Assert.Equal(0, FloorCaseManager.instance.CaseCount);
		Assert.Equal(1, StatisticsData.instance.GetInt(E_Statistic.ClearFloorCase));
		Assert.Equal("1_0_0_0", FloorData.instance.GetData(E_Floor.Detail).Split('|')[0]);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void FloorButtonJumpsOverQuietBuildingsToTheFloorInCrisis()
	{
		TestGame.StartPlayedGame(1e12);
		TestGame.Press("FloorView_Build.BtnUnlock");
		StartLater(3600);
		// A crisis on the first floor; then the floors of two buildings open, so the buttons reach the third.
		Assert.True(FloorData.instance.units[0].HasCase());
		for (int i = 1; i < 2 * FloorData.FloorsByBuild; i++)
		{
			FloorViewCtrl.instance.floorCreaters[i / FloorData.FloorsByBuild].pieceButtom.BtnUnlock();
			TestGame.Press("FloorView_Build.BtnUnlock");
		}
		Assert.Equal(new[] { 1 }, FloorCaseManager.instance.GetCrisisList().ConvertAll(m => m.GetBuildIndex()));
		for (int i = 0; i < 2; i++)
		{
			TestGame.Press("BtnRight:UIBtnCamMoveFloor.OnClick");
			EngineHost.RunSeconds(1);
		}
		Assert.Equal(2, CamMoveByFloor.CurFloorNum);
		Transform left = EngineHost.FindObjects(typeof(UIBtnCamMoveFloor)).Find(b => ((UIBtnCamMoveFloor)b).isLeft).transform;
		Assert.True(left.GetComponentInChildren<UnityEngine.UI.Image>().enabled);
		TestGame.Press("BtnLeft:UIBtnCamMoveFloor.OnClick");
		EngineHost.RunSeconds(1);
		Assert.Equal(0, CamMoveByFloor.CurFloorNum);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void SponsorAngelFliesByOnItsTimerAndPaysOnce()
	{
		TestGame.StartPlayedGame();
		LevelData.instance.SetData(E_LevelData.CurLevel, 3);
		// It comes within three minutes, time run ten times as fast.
		WayAnimator angel = TestGame.Find<WayAnimator>();
		Time.timeScale = 10;
		for (int i = 0; i < 600 && !angel.gameObject.activeSelf; i++)
		{
			EngineHost.Frame();
		}
		Time.timeScale = 1;
		Assert.True(angel.gameObject.activeSelf);
		TestGame.Press("AngelViewCtrl.BtnClick");
		Assert.Contains("赞助商", TestGame.Show());
		// Whichever offer it is, taking it pays after the ad.
		UITipAngelPanel skills = TestGame.Find<UITipAngelPanel>();
		if (!skills.gameObject.activeInHierarchy)
		{
			TestGame.Press("UITipAngelMoneyPanel.BtnAd");
		}
		else
		{
			TestGame.Press(skills.GetComponentInChildren<UIAngelSkillItem>().name == "skillCenter" ? "UITipAngelPanel.OnClickSkillCenter" : "UITipAngelPanel.OnClickSkill1");
		}
		EngineHost.RunSeconds(5);
		Assert.Equal(1, StatisticsData.instance.GetInt(E_Statistic.AngelLuckyCount));
		Assert.False(angel.gameObject.activeSelf);
		// A second tap on the same angel offers nothing more.
		TestGame.Press("AngelViewCtrl.BtnClick");
		EngineHost.RunSeconds(4);
		Assert.Equal(1, StatisticsData.instance.GetInt(E_Statistic.AngelLuckyCount));
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void MilkWheelSkillMakesTheHeroServeWhileItLasts()
	{
		TestGame.StartPlayedGame();
		int attacks = 0;
		Hero.DelOnAutoAttack count = v => attacks++;
		Hero.eventOnAutoAttack += count;
		TestGame.Press("UIBtnOpenWheel.BtnOpen");
		// Closing the wheel without spinning gives nothing.
		TestGame.Press("UIWheelPanel.BtnCloce");
		EngineHost.RunSeconds(5);
		Assert.Null(WheelSkillManager.instance.curSkill);
		Assert.Equal(0, attacks);
		TestGame.Press("UIBtnOpenWheel.BtnOpen");
		TestGame.Press("UIWheelPanel.BtnGet");
		// The spin's end stops the bottles at the marker.
		Assert.True(TestGame.RunUntil(() => UIMilkCtrl.instance.isMoveFinished));
		ModelPassiveSkillWheel skill = WheelSkillManager.instance.curSkill;
		Assert.NotNull(skill);
		Assert.Contains(skill.SkillDesc, TestGame.Show());
		Assert.Equal(skill.templateID.ToString(), HeroData.instance.GetData(E_HeroAttribute.WheelId));
		attacks = 0;
		EngineHost.RunSeconds(5);
		Assert.True(attacks > 0);
		// The hero's auto-serve bar is on screen while the skill runs.
		Assert.True(TestGame.Find<UIHeroAutoAtkSlider>().GetComponentInChildren<UnityEngine.UI.Slider>(true).gameObject.activeInHierarchy);
		// Started again after the skill's time: it is over and the hero waits.
		StartLater(skill.time + 1);
		EngineHost.RunSeconds(2);
		Assert.Null(WheelSkillManager.instance.curSkill);
		attacks = 0;
		EngineHost.RunSeconds(5);
		Hero.eventOnAutoAttack -= count;
		Assert.Equal(0, attacks);
		Assert.False(TestGame.Find<UIHeroAutoAtkSlider>().GetComponentInChildren<UnityEngine.UI.Slider>(true).gameObject.activeInHierarchy);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void MilkWheelSpinsForEachAdInOneSession()
	{
		TestGame.StartPlayedGame();
		for (int spin = 0; spin < 2; spin++)
		{
			TestGame.Click("BtnWheel");
			TestGame.Click("UIWheelPanel/goParent/BtnGet");
			EngineHost.RunSeconds(10);
			Assert.NotNull(WheelSkillManager.instance.curSkill);
			TestGame.Click("UIWheelPanel/goParent/BtnClose");
			// The boost runs out in the background.
			EngineHost.Background(1300);
			EngineHost.Frame();
			Assert.Null(WheelSkillManager.instance.curSkill);
		}
		Assert.Equal(0, EngineHost.errorCount);
	}

	/// <summary>A save past the tutorial whose open floor is upgraded enough to earn while away.</summary>
	static void StartEarningGame()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("FloorView_Build.BtnUnlock");
		FloorManager.instance.LevelUp(FloorData.instance.units[0], 20);
	}

	[Fact]
	public void OfflineRewardIsPaidOnceAfterALaterStart()
	{
		StartEarningGame();
		StartLater(3600);
		double award = HeroData.instance.OfflineAward.GetDouble();
		Assert.True(award > 0);
		Assert.Contains("UIOfflinePanel/goParent/textAward: " + HeroData.instance.OfflineAward, TestGame.Show());
		// The entry button, on screen while the award waits, opens the popup again.
		GameObject entry = TestGame.Find<UIOfflinePanelCheck>().target;
		Assert.True(entry.activeSelf);
		TestGame.Click("UIOfflinePanelCheck/BtnOffline");
		double gold = HeroData.instance.Gold.GetDouble();
		TestGame.Press("UIOfflinePanel.BtnGet");
		EngineHost.RunSeconds(3);
		Assert.False(entry.activeSelf);
		Assert.DoesNotContain("UIOfflinePanel", TestGame.Show());
		Assert.Equal(gold + award, HeroData.instance.Gold.GetDouble(), 3);
		Assert.Equal(0, HeroData.instance.OfflineAward.GetDouble());
		// A second tap pays nothing more.
		TestGame.Press("UIOfflinePanel.BtnGet");
		EngineHost.RunSeconds(3);
		Assert.Equal(gold + award, HeroData.instance.Gold.GetDouble(), 3);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void OfflineRewardNeedsFiveMinutesAndTheFirstAdPaysFiveTimes()
	{
		StartEarningGame();
		// No crisis stops the floor in between.
		GameSystemData.instance.SetData(ED_GameSystem.FloorCrisis, 0);
		StartLater(200);
		Assert.Equal(0, HeroData.instance.OfflineAward.GetDouble());
		StartLater(3600);
		double award = HeroData.instance.OfflineAward.GetDouble();
		double gold = HeroData.instance.Gold.GetDouble();
		TestGame.Press("UIOfflinePanel.BtnGetDouble");
		EngineHost.RunFrames(3);
		Assert.Contains("5倍奖励", TestGame.Show());
		TestGame.Press("UIOfflinePanel.BtnGetByAd");
		EngineHost.RunSeconds(3);
		Assert.Equal(gold + 5 * award, HeroData.instance.Gold.GetDouble(), 3);
	}

	[Fact]
	public void AngelSkillLastsItsTime()
	{
		TestGame.StartPlayedGame();
		float before = BuffModelManager.GetValue(BuffType.总产能);
		// The sponsor's one-skill offer: total output +50% for two minutes.
		UITipManager.instance.ShowAngelSkill(StaticPassiveSkillAngel.Instance().GetSkillById(3), null, null);
		TestGame.Press("UITipAngelPanel.OnClickSkillCenter");
		EngineHost.RunSeconds(2);
		Assert.Equal(before + 0.5f, BuffModelManager.GetValue(BuffType.总产能), 3);
		Assert.Contains("UISkillIconCtrl/Skill_", TestGame.Show());
		Time.timeScale = 10;
		EngineHost.RunSeconds(12);
		Time.timeScale = 1;
		Assert.Equal(before, BuffModelManager.GetValue(BuffType.总产能), 3);
		Assert.DoesNotContain("UISkillIconCtrl/Skill_", TestGame.Show());
	}

	[Fact]
	public void FundingRoundResetsProgressAndPaysRebornCoin()
	{
		TestGame.StartPlayedGame();
		OpenFunding();
		TestGame.Press("UIRebornPanel.BtnReborn");
		Assert.Contains("融资要求老板等级达到50", TestGame.Show());
		for (int i = 1; i < 50; i++)
		{
			HeroData.instance.UpgradeHero();
		}
		for (int i = 1; i < 20; i++)
		{
			LevelData.instance.FinishedLevel();
		}
		double coin = RebornData.instance.GetRebornCoinSum();
		TestGame.Press("UIRebornPanel.BtnReborn");
		Assert.Contains("pnlRebornTip/txtValue: " + new BasicValue(coin), TestGame.Show());
		TestGame.Press("UITipRebornPanel.BtnRight");
		EngineHost.RunFrames(5);
		Assert.Equal(1, HeroData.instance.Level);
		Assert.Equal(1, LevelData.GetLevelNum());
		Assert.Equal(coin, HeroData.instance.rebornCoin.GetDouble());
		Assert.Equal(coin * 10, HeroData.instance.Gold.GetDouble());
		Assert.Equal(1, RebornData.instance.SumCount);
		Assert.Contains("\"CurLevel\":1", PlayerPrefs.GetString("LevelData"));
		// The result window shows the round's coins and closes once its show animation has ended.
		Assert.Contains("UIRebornAnimCtrl/goParent/txtSum: " + new BasicValue(coin), TestGame.Show());
		TestGame.Press("UIRebornAnimCtrl.BtnClose");
		Assert.True(UIRebornAnimCtrl.instance.IsShowing);
		EngineHost.RunSeconds(2);
		TestGame.Press("UIRebornAnimCtrl.BtnClose");
		Assert.False(UIRebornAnimCtrl.instance.IsShowing);
		// The next round asks for 25 boss levels more.
		TestGame.Press("UIRebornPanel.BtnReborn");
		Assert.Contains("融资要求老板等级达到75", TestGame.Show());
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void RebornCoinBaselineFollowsTheLevelSteps()
	{
		TestGame.StartPlayedGame();
		// Level 11 begins the first step of the level coin, level 16 the second (10, then 25 in all).
		for (int i = 1; i < 11; i++)
		{
			LevelData.instance.FinishedLevel();
		}
		double before = RebornData.instance.GetRebornCoinSum();
		List<double> gains = new List<double>();
		RebornData.DelOnRebornCoin gain = v => gains.Add(v.GetDouble());
		RebornData.eventAddRebornCoin += gain;
		for (int i = 11; i < 16; i++)
		{
			LevelData.instance.FinishedLevel();
		}
		RebornData.eventAddRebornCoin -= gain;
		Assert.Equal(new double[] { 15 }, gains);
		Assert.Equal(before + 15, RebornData.instance.GetRebornCoinSum());
	}

	[Fact]
	public void FundingShopItemUpgradesWithRebornCoinOrGemsAndRerollsItsBonus()
	{
		TestGame.StartPlayedGame();
		// Dance level 2 opens the first shop item at level 1.
		while (PVPPlayerManager.instance.level < 2)
		{
			PVPPlayerManager.instance.AddExp(PVPPlayerManager.instance.NextExp);
		}
		ModelVersusSkill item = RebornData.instance.shopItems[0];
		Assert.Equal(1, item.level);
		Assert.Equal(item.Value / 100f, BuffModelManager.GetValue(BuffType.总产能), 3);
		OpenFunding();
		TestGame.Press("UIRebornItem.OnClick");
		Assert.Contains("mainSkillItem/txtDesc: 总产能 +" + item.Value + "%", TestGame.Show());
		TestGame.Press("UIRebornSkillUpgradePanel.BtnUpgrade");
		Assert.Equal(1, item.level);
		Assert.Contains("融资币不够", TestGame.Show());
		int cost = item.Cost;
		HeroData.instance.AddBasicValue(E_HeroAttribute.RebornCoin, new BasicValue(cost));
		TestGame.Press("UIRebornSkillUpgradePanel.BtnUpgrade");
		Assert.Equal(2, item.level);
		Assert.Equal(0, HeroData.instance.rebornCoin.GetDouble());
		HeroData.instance.AddBasicValue(E_HeroAttribute.Diamond, new BasicValue(item.Diamond));
		TestGame.Press("UIRebornSkillUpgradePanel.BtnUpgradeByRedFlower");
		Assert.Equal(3, item.level);
		Assert.Equal(0, HeroData.instance.Diamond);
		Assert.Equal(3, RebornData.instance.GetData(ED_RebornData.ItemLevel1));
		int step = RebornData.instance.GetBonusStep(item);
		TestGame.Press("UIRebornSkillUpgradePanel.BtnReplace");
		EngineHost.RunFrames(3);
		Assert.Equal(step + 1, RebornData.instance.GetBonusStep(item));
		Assert.Equal(0, EngineHost.errorCount);
	}
}
