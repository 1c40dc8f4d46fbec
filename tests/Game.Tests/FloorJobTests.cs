/*
 * Drives the floor screen through TestGame presses and EngineHost time steps, then checks
 * FloorData indexes, HeroData gold and statistics against the text TestGame.Show renders. Each
 * test starts its own game with a known gold amount, and reads come after RunSeconds because drops
 * and income land over frames.
 */
using UnityEngine;
using Xunit;

/// <summary>The building unlock, floor unlock, upgrades and skill, and the income floors make.</summary>
public class FloorJobTests
{
	[Fact]
	public void FirstBuildingUnlocksForItsCostDropsGemsAndLetsTapsAttack()
	{
		TestGame.StartGame();
		TestGame.Press("FloorView_Buttom.BtnUnlock");
		Assert.Contains("toastStr: 现金不足", TestGame.Show());
		Assert.Equal(0, FloorData.instance.needUnlockBuildIndex);
		// One gold exactly covers the first building after the refused press, so the index moves
		// to 1 and gold reads "0".
		HeroData.instance.AddBasicValue(E_HeroAttribute.Gold, new BasicValue(1));
		TestGame.Press("FloorView_Buttom.BtnUnlock");
		Assert.Equal(1, FloorData.instance.needUnlockBuildIndex);
		Assert.Equal("0", HeroData.instance.Gold.ToString());
		// The unlock's 10-gem drop flies over time, so three seconds pass before the gem counter
		// is read.
		EngineHost.RunSeconds(3);
		Assert.Contains("moneyInfo/textGem: 10", TestGame.Show());
		// A drop of fewer gems than pieces asked for flies as fewer pieces that still carry the whole.
		DropCtrl.Draw(DropType.Gem, new BasicValue(3), 10, Vector3.zero);
		// Three gems asked for as ten pieces still add exactly 3, taking the counter from 10 to
		// 13.
		EngineHost.RunSeconds(3);
		Assert.Contains("moneyInfo/textGem: 13", TestGame.Show());
		EngineHost.Tap();
		EngineHost.Frame();
		Assert.Equal(1, StatisticsData.instance.GetInt(E_Statistic.TapCount));
	}

	[Fact]
	public void OnlyTheNextBuildingUnlocks()
	{
		// With 1e12 gold cost cannot be the refusal, so building 2 is turned down by order alone,
		// while building 1, the next one, moves the index to 2.
		TestGame.StartPlayedGame(1e12);
		FloorViewCreater[] builds = FloorViewCtrl.instance.floorCreaters;
		builds[2].pieceButtom.BtnUnlock();
		Assert.Contains("toastStr: 当前楼层无法解锁", TestGame.Show());
		builds[1].pieceButtom.BtnUnlock();
		Assert.Equal(2, FloorData.instance.needUnlockBuildIndex);
	}

	[Fact]
	public void FloorsUnlockUpgradeAndUnlockTheirSkillForGold()
	{
		// One gold is too little for the first floor; with 1000 more it unlocks for 20, leaving
		// 980.
		TestGame.StartPlayedGame(1);
		TestGame.Press("FloorView_Build.BtnUnlock");
		Assert.Contains("toastStr: 现金不足", TestGame.Show());
		Assert.Equal(0, FloorData.instance.needUnlockIndex);
		HeroData.instance.AddBasicValue(E_HeroAttribute.Gold, new BasicValue(1000));
		TestGame.Press("FloorView_Build.BtnUnlock");
		ModelFloor floor = FloorData.instance.GetFloor(0);
		Assert.True(floor.IsUnlock());
		Assert.Equal("980", HeroData.instance.Gold.ToString());
		TestGame.Press("FloorView_Normal.BtnUnlockSkill");
		Assert.Contains("toastStr: 未达到条件", TestGame.Show());
		// Expected gold is taken from GetUpgradeCost before each press, at the current level; 1
		// and then 10 upgrades bring the floor to level 12.
		BasicValue gold = HeroData.instance.Gold - floor.GetUpgradeCost(1);
		TestGame.Press("FloorView_Normal.BtnUpgrade");
		gold -= floor.GetUpgradeCost(10);
		TestGame.Press("FloorView_Normal.BtnUpgrade10");
		Assert.Equal(12, floor.Level);
		Assert.Equal(gold.ToString(), HeroData.instance.Gold.ToString());
		gold -= floor.GetSkillCost();
		TestGame.Press("FloorView_Normal.BtnUnlockSkill");
		Assert.Equal(1, floor.curLockIndex);
		Assert.Equal(gold.ToString(), HeroData.instance.Gold.ToString());
		TestGame.Press("FloorView_Normal.BtnUpgrade100");
		Assert.Equal(12, floor.Level);
		TestGame.Press("FloorView_Normal.BtnUnlockFloor");
		Assert.Contains("toastStr: 前置楼层未解锁", TestGame.Show());
		Assert.Equal(gold.ToString(), HeroData.instance.Gold.ToString());
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void UnlockedFloorsServeCustomersWithoutTaps()
	{
		// No floor is unlocked yet, so five seconds finish no step; once one is unlocked and
		// upgraded, ten seconds must finish at least two and raise gold with no tap.
		TestGame.StartPlayedGame(1e4);
		EngineHost.RunSeconds(5);
		Assert.Equal(0, StatisticsData.instance.GetInt(E_Statistic.FinishStep));
		TestGame.Press("FloorView_Build.BtnUnlock");
		TestGame.Press("FloorView_Normal.BtnUpgrade10");
		BasicValue gold = HeroData.instance.Gold;
		EngineHost.RunSeconds(10);
		Assert.True(StatisticsData.instance.GetInt(E_Statistic.FinishStep) >= 2);
		Assert.True(HeroData.instance.Gold > gold);
	}
}
