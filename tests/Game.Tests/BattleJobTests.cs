/*
 * Drives the tap battle through the headless host. Each test starts a save through TestGame, then
 * taps, presses named handlers or runs frames and seconds of game time, and finally checks both
 * the text dump from TestGame.Show and the data singletons such as HeroData, LevelData and
 * BattleFlow. TapUntil is the shared tapping loop, Active reads a private GameObject field by
 * reflection, and Cards totals the copies of every owned role. Several tests end by requiring
 * EngineHost.errorCount to be zero.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Tap battle, the timed boss order and its box, gems, the QTE target, hero level-up.</summary>
public class BattleJobTests
{
	/// <summary>Taps with a frame or two between them until the condition holds (at most n taps).</summary>
	static void TapUntil(System.Func<bool> done, int n = 300)
	{
		// The condition is checked before each tap, so no tap is made if it already holds. After n
		// taps the loop returns silently, and the caller's later asserts report a condition that
		// never came.
		for (int i = 0; i < n && !done(); i++)
		{
			EngineHost.Tap();
			// Three frames after each tap let its effects land before the condition is checked
			// again.
			EngineHost.RunFrames(3);
		}
	}

	static bool Active(Component owner, string field)
	{
		// The field is looked up by name among private instance fields. A wrong name makes
		// GetField return null and this line throw. activeSelf ignores whether the parents are
		// active.
		return ((GameObject)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner)).activeSelf;
	}

	static int Cards()
	{
		int n = 0;
		// Adds up the copies of each role, not the distinct roles, so duplicate cards from a box
		// still raise the total.
		foreach (ModelRole r in RoleData.instance.hasRoles)
		{
			n += r.count;
		}
		return n;
	}

	[Fact]
	public void TapsServeCustomersDropGoldAndAdvanceTheLevelAfterTenStages()
	{
		TestGame.StartPlayedGame(1);
		Assert.Equal("0", HeroData.instance.Gold.ToString());
		// The gold counter pulses as the coins land.
		Animation pulse = EngineHost.FindObjects(typeof(UIMoneyAnim)).Find(c => c.name == "Gold").GetComponentInChildren<Animation>();
		TapUntil(() => pulse.isPlaying);
		// The boss arrives at stage 10 of 10 with its 30-second timer, and by then ten finished
		// steps are counted.
		TapUntil(BattleFlow.IsBossFlow);
		string shown = TestGame.Show();
		Assert.Contains("levelInfo/textStage: 10/10", shown);
		Assert.Contains("foodInfo/uiBoss/textBossTime: 00:30", shown);
		Assert.True(HeroData.instance.Gold > new BasicValue(0));
		Assert.Equal(10, StatisticsData.instance.GetInt(E_Statistic.FinishStep));
		// Beating the boss moves to level 2 and starts the stage count again at 1/10.
		TapUntil(() => !BattleFlow.IsBossFlow());
		Assert.Contains("levelInfo/textLevel: 2", TestGame.Show());
		Assert.Contains("levelInfo/textStage: 1/10", TestGame.Show());
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void TapsDoNothingOnAFreshSaveUntilTheFirstBuildingIsUnlocked()
	{
		TestGame.StartGame();
		EngineHost.Tap();
		EngineHost.RunFrames(20);
		// A zero tap count shows the tap was ignored outright rather than counted without effect.
		Assert.Equal(0, StatisticsData.instance.GetInt(E_Statistic.TapCount));
		Assert.Contains("uiNormal/textHp: 订单数0/8", TestGame.Show());
	}

	[Fact]
	public void TapEpsShowsWhatTheTapsOfTheLastHalfSecondDealt()
	{
		TestGame.StartPlayedGame();
		EngineHost.Tap();
		EngineHost.Frame();
		// The dealt value is read one frame after the tap. The display must show exactly that
		// value within 20 frames, and show 0 again a second later.
		string tap = BattleManager.instance.lastTapValue.ToString();
		bool shown = false;
		for (int i = 0; i < 20 && !shown; i++)
		{
			EngineHost.Frame();
			shown = TestGame.Show().Contains("playerInfo/textTEPS: " + tap);
		}
		Assert.True(shown);
		EngineHost.RunSeconds(1);
		Assert.Contains("playerInfo/textTEPS: 0", TestGame.Show());
	}

	[Fact]
	public void BossOrderCanBeLeftForTheRepeatStageAndFoughtAgain()
	{
		TestGame.StartPlayedGame(1);
		// Before the boss stage is reached the fight button does nothing, and the flow stays
		// NormalStage.
		TestGame.Press("UILevelInfo.BtnFightBoss");
		Assert.Equal(BattleFlowType.NormalStage, BattleFlow.curFlow.FlowType());
		TapUntil(BattleFlow.IsBossFlow);
		TestGame.Press("UILevelInfo.BtnExitBoss");
		// Leaving the boss keeps level 1, marks it as failed, and switches to the repeat stage
		// after two seconds.
		EngineHost.RunSeconds(2);
		Assert.Equal(BattleFlowType.NormalRepeatStage, BattleFlow.curFlow.FlowType());
		Assert.Equal(1, LevelData.GetLevelNum());
		Assert.Equal(1, LevelData.instance.GetData(E_LevelData.IsFailed));
		// From the repeat stage the button starts the boss at once, with no taps. Winning then
		// clears the failed flag.
		TestGame.Press("UILevelInfo.BtnFightBoss");
		Assert.True(BattleFlow.IsBossFlow());
		TapUntil(() => !BattleFlow.IsBossFlow());
		Assert.Equal(2, LevelData.GetLevelNum());
		Assert.Equal(0, LevelData.instance.GetData(E_LevelData.IsFailed));
	}

	[Fact]
	public void FightAgainTipPulsesOnTheRepeatStageWhenTheFloorsWouldBeatTheBoss()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("FloorView_Build.BtnUnlock");
		// Unlocks the first building and raises its floor 20 levels, so the floors are strong
		// enough to beat the boss.
		FloorManager.instance.LevelUp(FloorData.instance.units[0], 20);
		GuideData.instance.SetData(ED_Guide.Restart, 1);
		Animator tip = TestGame.Find<UIFightAgainTip>().GetComponentInChildren<Animator>();
		TestGame.Press("UILevelInfo.BtnFightBoss");
		TapUntil(BattleFlow.IsBossFlow);
		TestGame.Press("UILevelInfo.BtnExitBoss");
		EngineHost.RunSeconds(2);
		// The tip's pulse is read as its Animator being enabled.
		Assert.True(tip.enabled);
		TestGame.Press("UILevelInfo.BtnFightBoss");
		Assert.False(tip.enabled);
	}

	[Fact]
	public void BossOrderLostWhenItsTimeRunsOut()
	{
		TestGame.StartPlayedGame(1);
		TapUntil(BattleFlow.IsBossFlow);
		// After 29 of the 30 seconds the boss is still on. Three more seconds pass the limit with
		// a little slack.
		EngineHost.RunSeconds(29);
		Assert.True(BattleFlow.IsBossFlow());
		EngineHost.RunSeconds(3);
		Assert.Equal(BattleFlowType.NormalRepeatStage, BattleFlow.curFlow.FlowType());
		Assert.Equal(1, LevelData.GetLevelNum());
	}

	[Fact]
	public void FifthLevelBossOpensABoxThatAnAdRerolls()
	{
		TestGame.StartPlayedGame(1e9);
		TestGame.UpgradeHero100();
		// Setting the current level to 5 makes the next boss the fifth-level one. The hero
		// upgrades let the taps, up to 2000, get through.
		LevelData.instance.SetData(E_LevelData.CurLevel, 5);
		UIBoxContentPanel box = UIBoxContentPanel.instance;
		TapUntil(() => box.gameObject.activeSelf && Active(box, "goRerollByLevel"), 2000);
		EngineHost.RunSeconds(2);
		// Beating level 5 moves to level 6, and 6 % 5 gives 1.
		Assert.Equal(1, LevelData.GetLevelNum() % 5);
		int cards = Cards();
		TestGame.Press("UIBoxContentPanel.BtnRollByLevel");
		EngineHost.RunFrames(2);
		Assert.True(Active(box, "goRollFinish"));
		Assert.False(Active(box, "goRerollByLevel"));
		Assert.True(Cards() > cards);
		TestGame.Press("UIBoxContentPanel.BtnClose");
		Assert.False(box.gameObject.activeSelf);
	}

	[Fact]
	public void GuaranteedFifthLevelBoxIsShownAndPaidAtOnce()
	{
		TestGame.StartPlayedGame(1e9);
		TestGame.UpgradeHero100();
		LevelData.instance.SetData(E_LevelData.CurLevel, 5);
		// The roll lands on the last tier, the guaranteed box.
		typeof(DropManager).GetField("bossBoxRare5", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DropManager.instance, new float[] { 0, 0, 0, 100 });
		UIBoxContentPanel box = UIBoxContentPanel.instance;
		int cards = Cards();
		TapUntil(() => box.gameObject.activeSelf, 2000);
		Assert.True(Active(box, "goRollFinish"));
		Assert.False(Active(box, "goRerollByLevel"));
		// A guaranteed box pays its contents at once: the card total rises by exactly the sum of
		// the box's contents.
		Assert.Equal(cards + ShopManager.instance.dictOpenBox.Values.Sum(), Cards());
		Assert.True(Cards() > cards);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void GemsFinishABossOrderOnlyWhenThereAreTen()
	{
		TestGame.StartPlayedGame(1);
		TapUntil(BattleFlow.IsBossFlow);
		// Adds 9 minus the current gems, which may be negative, so exactly 9 are held. One short
		// of ten, the order is refused.
		HeroData.instance.AddBasicValue(E_HeroAttribute.Diamond, new BasicValue(9) - HeroData.instance.Diamond);
		TestGame.Press("UIFood_BigFood.BtnBuyFinished");
		Assert.Contains("toastStr: 小红花不够", TestGame.Show());
		Assert.False(EnemyManager.instance.IsDead());
		HeroData.instance.AddBasicValue(E_HeroAttribute.Diamond, new BasicValue(1));
		TestGame.Press("UIFood_BigFood.BtnBuyFinished");
		// The second try spends all ten gems, so the count is 0.
		Assert.Equal("0", HeroData.instance.Diamond.ToString());
		EngineHost.RunSeconds(2);
		Assert.Equal(2, LevelData.GetLevelNum());
	}

	[Fact]
	public void FirstQteTargetPausesForTheTutorThenHitsTheBoss()
	{
		TestGame.StartPlayedGame(1e6);
		TestGame.Press("FloorView_Build.BtnUnlock");
		// Quits and loads the Game scene again with the unlocked building in the save.
		EngineHost.Quit();
		TestGame.Load("Game");
		TapUntil(BattleFlow.IsBossFlow);
		// A time scale of 0 is the game paused while the tutor dialog is up.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("txtDialog: 超级订单出现了<color=#FF0000FF>突破口</color>，快点它！", TestGame.Show());
		// The tutor's pointer animation ends on its own while the game is paused.
		EngineHost.RunSeconds(1);
		TestGame.Press("UIGuideDialogCtrl.BtnNext");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(TestGame.Find<QTEObject>().gameObject.activeSelf);
		EnemyBase boss = TestGame.Find<EnemyBase>();
		BasicValue hp = boss.mData.curHP;
		TestGame.Press("QTEManager.OnClick");
		// A target hit deals FinalAtk × ComboPower / 100. For example, ComboPower 150 with attack
		// 10 takes 15. Both sides are compared through ToString.
		Assert.Equal((hp - Hero.instance.FinalAtk * (Hero.instance.ComboPower / 100f)).ToString(), boss.mData.curHP.ToString());
		Assert.False(TestGame.Find<QTEObject>().gameObject.activeSelf);
		Assert.Equal(1, StatisticsData.instance.GetInt(E_Statistic.QteAttackCount));
		Assert.True(GuideData.instance.IsFinishFlow(ED_Guide.PopQte));
	}

	[Fact]
	public void QteTargetComesAgainAfterAMissedRoll()
	{
		TestGame.StartPlayedGame(1);
		TapUntil(BattleFlow.IsBossFlow);
		// From this seed the first roll (3 to 6 s in) misses, and a later one brings a target.
		Random.InitState(2);
		GameObject target = TestGame.Find<QTEObject>().gameObject;
		// Six seconds cover the first roll's window. After that, up to 20 more seconds are given
		// for a later roll.
		EngineHost.RunSeconds(6);
		Assert.False(target.activeSelf);
		for (int i = 0; i < 20 && !target.activeSelf; i++)
		{
			EngineHost.RunSeconds(1);
		}
		Assert.True(target.activeSelf);
	}

	[Fact]
	public void HeroLevelsUpByOneTenOrAHundredWhileGoldLasts()
	{
		TestGame.StartPlayedGame(100);
		BasicValue gold = HeroData.instance.Gold;
		BasicValue cost = HeroData.instance.bvUpdateCost01;
		TestGame.Press("UIBtnUpgradeHero.OnClick");
		Assert.Contains("UIHeroLvPanel/txtLv: Lv.2", TestGame.Show());
		// One level costs exactly bvUpdateCost01.
		Assert.Equal((gold - cost).ToString(), HeroData.instance.Gold.ToString());
		// A second quick upgrade shows the x10 and x100 buttons.
		TestGame.Press("UIBtnUpgradeHero.OnClick");
		// After two single upgrades the hero is at Lv.3, and the x10 button takes it to 13. The
		// x100 that follows is unaffordable, so the level stays at 13.
		TestGame.Click("btn10");
		Assert.Equal(13, HeroData.instance.Level);
		TestGame.Click("btn100");
		Assert.Equal(13, HeroData.instance.Level);
		Assert.Contains("toastStr: 现金不足", TestGame.Show());
	}

	[Fact]
	public void TwoQuickUpgradesShowTheTenAndHundredButtonsForTwoSeconds()
	{
		TestGame.StartPlayedGame(1e6);
		UIBtnUpgradeHero button = TestGame.Find<UIBtnUpgradeHero>();
		TestGame.Press("UIBtnUpgradeHero.OnClick");
		// A 0.6-second gap is too slow to count as quick. The third press comes with no gap and
		// shows both buttons.
		EngineHost.RunSeconds(0.6f);
		TestGame.Press("UIBtnUpgradeHero.OnClick");
		Assert.False(Active(button, "btn10"));
		TestGame.Press("UIBtnUpgradeHero.OnClick");
		Assert.True(Active(button, "btn10"));
		Assert.True(Active(button, "btn100"));
		// 2.2 seconds passes the buttons' two-second window.
		EngineHost.RunSeconds(2.2f);
		Assert.False(Active(button, "btn100"));
		// Said captures what the host reports during the click, and a click on a hidden button
		// reports it as hidden.
		Assert.Contains("btn10 is hidden", TestGame.Said(() => TestGame.Click("btn10")));
	}
}
