using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveRix;

/// <summary>Rhythm sections, dance training, the PVP dance-off, its line-up, stamina ads, level and rank.</summary>
public class RhythmPvpJobTests
{
	/// <summary>
	/// A played save with the first record of the player on the server that the tutorial's name
	/// step saves.
	/// </summary>
	static void StartPlayed()
	{
		TestGame.StartPlayedGame();
		AV_Manager.instance.needUploadPlayerFirst = true;
		EngineHost.RunSeconds(1);
	}

	/// <summary>A played save with three dancers and the first dance card on stage.</summary>
	internal static void StartWithLineUp()
	{
		StartPlayed();
		for (int i = 0; i < 3; i++)
		{
			ModelRole m = RoleData.instance.GetRole(110001 + i);
			RoleData.instance.AddRoleCount(m, 1);
			PVPPlayerManager.instance.ReplaceRole(m, i);
		}
		RoleActionData.instance.AddAction(130001);
		PVPPlayerManager.instance.ReplaceAction(StaticRoleDance.Instance().GetModel(130001), 0);
		EngineHost.RunSeconds(1);
	}

	/// <summary>The dance-off from the PVP window: find a rival, then the search screen's hand-over.</summary>
	static void DanceOff()
	{
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		TestGame.Press("UIPvpPanel.BtnFightDancer");
		EngineHost.RunSeconds(1);
		TestGame.Press("UIPVPFindEnemy.ToPvp");
	}

	static void RunToSample(int sample)
	{
		while (RhythmManager.instance.curSample < sample)
		{
			EngineHost.Frame();
		}
	}

	/// <summary>Runs until the dance flow has been settled.</summary>
	static void DanceToEnd()
	{
		for (int i = 0; i < 3000 && !BattleFlow.curFlow.IsWaitExit(); i++)
		{
			EngineHost.Frame();
		}
	}

	static GameObject Child(Component c, string name)
	{
		for (int i = 0; i < c.transform.childCount; i++)
		{
			if (c.transform.GetChild(i).name == name)
			{
				return c.transform.GetChild(i).gameObject;
			}
		}
		return null;
	}

	static string Wealth()
	{
		return HeroData.instance.Gold + "/" + HeroData.instance.Diamond + "/" + RoleData.instance.allRoles.Sum(m => m.count);
	}

	static int BeatSample(int beat)
	{
		return 88200 + (beat - 1) * 22050;
	}

	[Fact]
	public void RhythmSectionsGradeHitsAndCountTheCombo()
	{
		StartWithLineUp();
		PVPData.instance.AddNewMusicIds(new[] { 142001 });
		DanceOff();
		// Song 142001: four-beat sections from beats 1 and 5 (hit on beats 4 and 8), a tap QTE
		// shown on beats 9-12 and hit on 13-16, four-beat sections from 33 and 37.
		RunToSample(BeatSample(4) - 1000);
		TestGame.Press("UIRhyFourBeatObj.OnPress");
		Assert.Contains("ComboLevel/text: Perfect", TestGame.Show());
		RunToSample(BeatSample(8) - 5000);
		TestGame.Press("UIRhyFourBeatObj.OnPress");
		Assert.Contains("ComboLevel/text: Great", TestGame.Show());
		for (int beat = 13; beat <= 16; beat++)
		{
			RunToSample(BeatSample(beat) - 1000);
			UIRhyQtePanel.instance.GetQteObj().OnClick();
		}
		Assert.Equal(6, ComboManager.instance.curComboCount);
		Assert.Equal(5, ComboManager.instance.curCombo);
		Assert.Contains("Combo/text: C + 3%", TestGame.Show());
		// The lane shows the notes of the song's "lane" track as their time comes.
		Assert.Contains(EngineHost.FindObjects(typeof(UIRhyLaneNoteObj)), n => n.name.EndsWith("(Clone)"));
		// A four-beat section left alone is a miss that breaks the combo.
		RunToSample(BeatSample(37));
		Assert.Equal(0, ComboManager.instance.curCombo);
		Assert.Contains("ComboLevel/text: Miss", TestGame.Show());
		Assert.Equal(6, ComboManager.instance.curComboCount);
		Assert.Equal(0, EngineHost.errorCount);
		TestGame.Press("UIStage_VS.BtnLose");
		TestGame.Press("UIStage_VS.BtnExitFlow");
	}

	[Fact]
	public void ComboRulesAndHitGrading()
	{
		Assert.Equal(0, ComboManager.GetComboAddValue(30, ComboType.Miss));
		Assert.Equal(0, ComboManager.GetComboAddValue(9, ComboType.Good));
		Assert.Equal(10, ComboManager.GetComboAddValue(9, ComboType.Perfect));
		Assert.Equal(20, ComboManager.GetComboAddValue(25, ComboType.Perfect));
		Assert.Equal(20, ComboManager.GetComboAddValue(45, ComboType.Great));
		Assert.Equal(new[] { 0f, 0.03f, 0.05f, 0.07f, 0.1f }, new[] { 4, 5, 10, 20, 30 }.Select(c => ComboManager.GetAddFactorByComboType(c, ComboType.Good)));
		Assert.Equal(new[] { "", "C + 3%", "B + 5%", "A + 7%", "S + 10%" }, new[] { 4, 9, 19, 29, 30 }.Select(ComboManager.GetComboDesc));
		// A hit is graded by its distance in samples from the beat: 3000 Perfect, 6000 Great, 9000 Good.
		RhythmMusic music = ((GameObject)Resources.Load("Music/142001")).GetComponent<RhythmMusic>();
		Section_SwipeQte sec = new Section_SwipeQte(1);
		sec.SetHitSample(100000, 0, 0, 0);
		Assert.Equal(new[] { ComboType.Perfect, ComboType.Great, ComboType.Good, ComboType.Miss },
			new[] { 103000, 94000, 109000, 109001 }.Select(s => music.CheckSwipeQte(sec, 1, s)));
		// A robot rival's grades come 24 at a time, each block from a bot rule drawn by its odds
		// (rule 1 and rule 6 share what rules 2-5 leave).
		for (int i = 0; i < 50; i++)
		{
			Assert.Equal(72, StaticVersusBotRule.Instance().CalcComboLevels(48).Count);
		}
	}

	[Fact]
	public void DanceOffAgainstASavedRobotThenTheLocalRival()
	{
		StartWithLineUp();
		// The GM tool saves the robot players on the server; the one of stage 20 is this player's rival.
		TestGame.Press("AV_Manager.KMDebug");
		EngineHost.RunSeconds(2);
		PVPData.instance.AddNewMusicIds(new[] { 142001 });
		DanceOff();
		Assert.Equal(BattleFlowType.DancerBattle, BattleFlow.curFlow.FlowType());
		Assert.Equal("街舞小队", PVPServerData.instance.GetData(ED_ServerData.PVPName));
		Assert.Equal(2, PVPData.instance.curRoles[0].stamina);
		DanceToEnd();
		Assert.True(PVPPlayerManager.instance.curScore > PVPTargetManaer.instance.curScore);
		TestGame.Press("UIStage_VS.BtnExitFlow");
		Assert.Equal(BattleFlowType.NormalStage, BattleFlow.curFlow.FlowType());
		Assert.Equal(1, PVPData.instance.Flower);
		Assert.Equal(2, PVPData.instance.GetInt(ED_PvpData.Exp));
		Assert.Equal(1, PVPData.instance.GetInt(ED_PvpData.WinStreakCount));
		PvpRecordItem won = PVPRecordData.instance.listItems.Single();
		Assert.Equal("街舞小队", won.EnemyName);
		Assert.Equal(1, won.PlayerFlowerChange);

		// The last rival is not offered again: with nobody left on the server (but this player,
		// saved after the win) the game's local rival steps in. Giving up loses a flower and the
		// streak, and earns no exp.
		EngineHost.RunSeconds(1);
		DanceOff();
		Assert.Equal(BattleFlowType.DancerBattle, BattleFlow.curFlow.FlowType());
		Assert.Contains(PVPServerData.instance.GetData(ED_ServerData.PVPName), new[] { "星宿Pai", "神尬大队", "花家地队", "朝阳群众" });
		Assert.Equal(2, PVPServerData.instance.roleCount);
		Assert.Equal(new int?[] { 130001, null }, PVPServerData.instance.GetAllAction().Select(m => m?.templateID));
		EngineHost.RunSeconds(3);
		TestGame.Press("UIStage_VS.BtnLose");
		TestGame.Press("UIStage_VS.BtnExitFlow");
		Assert.Equal(0, PVPData.instance.Flower);
		Assert.Equal(0, PVPData.instance.GetInt(ED_PvpData.WinStreakCount));
		Assert.Equal(2, PVPData.instance.GetInt(ED_PvpData.Exp));
		Assert.Equal(-1, PVPRecordData.instance.listItems[1].PlayerFlowerChange);
		Assert.Equal(1, PVPData.instance.curRoles[0].stamina);
	}

	[Fact]
	public void TrainingLessonIsShownThenPractisedAndLeadsBackToTheBattle()
	{
		// The lessons come before the first dance card: the dancers dance a random one.
		StartPlayed();
		TestGame.Press("UIGuidePvpTrain.BtnEnter01");
		Assert.Equal(BattleFlowType.DancerTrain, BattleFlow.curFlow.FlowType());
		Assert.Contains("uiTrain/txtTitle: 4打节奏教学", TestGame.Show());
		// The lesson hits its first four sections itself, pauses for practice, then the player
		// hits beats 20 to 32: one beat left out is a flawed run.
		RunToSample(BeatSample(17));
		Assert.Equal(4, ComboManager.instance.curComboCount);
		Assert.Contains("uiTrain/txtTip: 请练习", TestGame.Show());
		foreach (int beat in new[] { 20, 24, 28 })
		{
			RunToSample(BeatSample(beat) - 1000);
			TestGame.Press("UIRhyFourBeatObj.OnPress");
		}
		EngineHost.RunSeconds(4);
		Assert.Contains("uiTrain/txtFinishByTrain: 有瑕疵", TestGame.Show());
		// Again without the demonstration: the practice song ends on beat 16, every beat hit.
		TestGame.Press("UIStage_Train.BtnAgainAndSkipGuide");
		EngineHost.RunSeconds(1);
		Assert.Equal(141006, RhythmFlowCtrl.instance.modelMusic.templateID);
		for (int beat = 4; beat <= 16; beat += 4)
		{
			RunToSample(BeatSample(beat) - 1000);
			TestGame.Press("UIRhyFourBeatObj.OnPress");
		}
		EngineHost.RunSeconds(2);
		Assert.Contains("uiTrain/txtFinishByTrain: 满连！", TestGame.Show());
		TestGame.Press("UIStage_Train.BtnNextFlow");
		Assert.Contains("uiTrain/txtTitle: 8打节奏教学", TestGame.Show());
		Assert.Equal(141003, RhythmFlowCtrl.instance.modelMusic.templateID);
		TestGame.Press("UIStage_Train.BtnReturn");
		EngineHost.RunSeconds(1);
		Assert.Equal(BattleFlowType.NormalStage, BattleFlow.curFlow.FlowType());
		Assert.True(TestGame.Find<UIPvpPanel>().gameObject.activeInHierarchy);
		foreach (string lesson in new[] { "02", "03", "04" })
		{
			TestGame.Press("UIGuidePvpTrain.BtnEnter" + lesson);
			Assert.Equal(141000 + int.Parse(lesson) + 1, RhythmFlowCtrl.instance.modelMusic.templateID);
		}
		TestGame.Press("UIStage_Train.BtnReturn");
		EngineHost.RunSeconds(1);
	}

	[Fact]
	public void LineUpIsChangedFromTheSlotsAndLockedOnesRefuse()
	{
		StartWithLineUp();
		RoleData.instance.AddRoleCount(RoleData.instance.GetRole(110004), 1);
		RoleActionData.instance.AddAction(130002);
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		UIPvpRoleSlot[] slots = TestGame.Find<UIPvpPanel>().GetComponentsInChildren<UIPvpRoleSlot>();
		// The fourth slot opens with the fourth floor of the first building.
		Assert.True(Child(slots[3], "goLock").activeSelf);
		Assert.False(Child(slots[3], "goNoRole").activeSelf);
		// Dancer: the slot's picker lists the dancers, a card opens its details, "to PVP" puts it on stage.
		slots[1].BtnRole();
		TestGame.Press("UIPvpPanel.BtnReplaceDance");
		UIRoleItem card = TestGame.Find<UIPvpSelectRole>().GetComponentsInChildren<UIRoleItem>().First(i => i.model != null && i.model.templateID == 110004);
		card.BtnRoleByPvpPanel();
		UIPvpPanel pvp = TestGame.Find<UIPvpPanel>();
		UIRoleItem info = UITopInfoCtrl.instance.GetComByPrb(pvp.prbSelectItem);
		Assert.Equal(110004, info.model.templateID);
		info.BtnToPvp();
		Assert.Equal(110004, PVPData.instance.GetRole(1).templateID);
		Assert.Contains("Slot_2/goRole/Role_110004/txtName: ", TestGame.Show());
		// A dancer that the PVP level has not unlocked yet is refused until it has.
		ModelRole locked = RoleData.instance.GetRole(110029);
		pvp.BtnOpenDanceInfo(locked);
		info.BtnToPvp();
		Assert.DoesNotContain(locked, PVPData.instance.curRoles);
		PVPPlayerManager.instance.AddExp(10);
		PVPPlayerManager.instance.AddExp(20);
		pvp.BtnOpenDanceInfo(locked);
		info.BtnToPvp();
		Assert.Contains(locked, PVPData.instance.curRoles);
		// Dance card: the second slot's picker, the card's details, "to PVP".
		UIPvpActionSlot[] actionSlots = TestGame.Find<UIPvpActionCtrl>().GetComponentsInChildren<UIPvpActionSlot>();
		actionSlots[1].BtnAdd();
		TestGame.Find<UIPvpSelectAction>().GetComponentsInChildren<UIRoleActionItem>().First(i => i.name == "item_130002").BtnOpenInfoByPvp();
		TestGame.Find<UIPvpActionCtrl>().GuideCurAction().BtnToPvp();
		Assert.Equal(new[] { 130001, 130002 }, PVPData.instance.curActions.Select(m => m.templateID));
	}

	[Fact]
	public void TiredDancersGetBackOnStageAfterAnAd()
	{
		StartWithLineUp();
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		// Each dance-off costs every dancer on stage one of their three stamina points.
		for (int i = 0; i < 3; i++)
		{
			DanceOff();
			TestGame.Press("UIStage_VS.BtnLose");
			TestGame.Press("UIStage_VS.BtnExitFlow");
		}
		Assert.All(PVPData.instance.curRoles, m => Assert.Equal(0, m.stamina));
		TestGame.Press("UIPvpPanel.BtnFightDancer");
		Assert.Contains("pnlPvpNoSta/txtContent: 你的队员由于体能不足，无法尬舞，你可以选择欣赏一部大片加快每位队员30分钟体能冷却时间", TestGame.Show());
		TestGame.Press("UITipPvpNoSta.BtnRight");
		EngineHost.RunSeconds(1);
		Assert.All(PVPData.instance.curRoles, m => Assert.Equal(3, m.stamina));
		Assert.Equal(1, PVPData.instance.GetInt(ED_PvpData.LookAdCount));
		// The ad went on to the rival search, and the dance-off starts from it.
		TestGame.Press("UIPVPFindEnemy.ToPvp");
		Assert.Equal(BattleFlowType.DancerBattle, BattleFlow.curFlow.FlowType());
		TestGame.Press("UIStage_VS.BtnLose");
		TestGame.Press("UIStage_VS.BtnExitFlow");
		// The next ad in a row recovers less.
		PVPData.instance.curRoles[1].AddStamina(-3);
		TestGame.Press("UIPvpPanel.BtnFightDancer");
		Assert.Contains("加快每位队员20分钟体能冷却时间", TestGame.Show());
		// Ads in a row recover less and less; their count stops at six.
		for (int i = 0; i < 6; i++)
		{
			PVPRecoverManager.instance.LookAd();
		}
		Assert.Equal(6, PVPData.instance.GetInt(ED_PvpData.LookAdCount));
		Assert.Equal(10, PVPRecoverManager.instance.CurRecoverTime);
	}

	[Fact]
	public void PvpLevelRankFlowersAndStageBox()
	{
		StartPlayed();
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		PVPPlayerManager players = PVPPlayerManager.instance;
		// Exp: the level rises when the next level's exp is reached, at most one level a call; the PVP window's tip shows the new level.
		players.AddExp(9);
		Assert.Equal(0, players.level);
		players.AddExp(1);
		Assert.Equal(1, players.level);
		EngineHost.RunFrames(2);
		Assert.Contains("pnlPvpLvUp/item/txtLevel: 1", TestGame.Show());
		Assert.Contains(RoleActionData.instance.unlocks, m => m.templateID == 130001);
		players.AddExp(100);
		Assert.Equal(2, players.level);
		Assert.Equal(80, PVPData.instance.GetInt(ED_PvpData.Exp));
		// Flowers: stage 20 holds 3 and keeps at least none; one more moves up to stage 19.
		players.AddFlower(-1);
		Assert.Equal(0, PVPData.instance.Flower);
		players.AddFlower(3);
		Assert.Equal(20, PVPData.instance.Stage);
		string wealth = Wealth();
		players.AddFlower(1);
		Assert.Equal(19, PVPData.instance.Stage);
		Assert.Equal(1, PVPData.instance.Flower);
		Assert.Equal(19, PVPData.instance.GetInt(ED_PvpData.HighStage));
		Assert.Equal(new[] { 142001, 142002 }, PVPData.instance.GetNewMusicIds());
		// A new best stage opens its box at once.
		Assert.NotEqual(wealth, Wealth());
		// Stage 19 does not hold: losing below none goes back down.
		players.AddFlower(-2);
		Assert.Equal(20, PVPData.instance.Stage);
		Assert.Equal(2, PVPData.instance.Flower);
		Assert.Equal(19, PVPData.instance.GetInt(ED_PvpData.HighStage));
		// The level window lists every level.
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		TestGame.Press("UIPvpPanel.BtnOpenLevelAward");
		Assert.Equal(StaticVersus.Instance().listModel.Count, TestGame.Show().Split('\n').Count(l => l.Contains("prbVersusItem(Clone)/txtLevel: ")));
	}

	[Fact]
	public void StageBoxesWindowListsEveryStageAfterTheTablesFirstRow()
	{
		StartPlayed();
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		TestGame.Press("UIPvpPanel.BtnOpenStageInfo");
		Assert.Equal(StaticVersusRank.Instance().listModel.Count - 1, TestGame.Show().Split('\n').Count(l => l.Contains("prbAwardTip(Clone)/goParent/prbItem(Clone)/txtStage: ")));
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void DanceOffToANewStageShowsItsPopupAndTheBoxRerollsOnceByAd()
	{
		StartWithLineUp();
		PVPPlayerManager.instance.AddFlower(3);
		DanceOff();
		EngineHost.RunSeconds(3);
		TestGame.Press("UIStage_VS.BtnWin");
		// The panel's end animation shows the flowers; their end brings the new-stage popup.
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("UIPVPAwardPopPanel(Clone)/uiTitle/txtLevel: ")));
		string screen = TestGame.Show();
		Assert.Contains("uiTitle/txtLevel: 0级", screen);
		Assert.Contains("uiTitle/txtExp: 2/10", screen);
		Assert.Contains("uiTitle/txtStage: 19", screen);
		UIPvpFlowerInfo flowers = EngineHost.FindObjects(typeof(UIPvpFlowerInfo)).Cast<UIPvpFlowerInfo>().Single(i => i.gameObject.activeInHierarchy);
		Assert.Equal("Flowers3", flowers.name);
		Assert.Single(flowers.GetComponentsInChildren<Image>());
		// Once the gather animation has ended, the popup hands over to the box, whose reroll an ad pays once.
		EngineHost.RunSeconds(2);
		TestGame.Click("UIPVPAwardPopPanel(Clone)/button");
		GameObject reroll = Child(UIBoxContentPanel.instance, "goRerollByFree_Step");
		Assert.True(reroll.activeInHierarchy);
		string wealth = Wealth();
		TestGame.Click("goRerollByFree_Step/BtnReroll");
		EngineHost.RunFrames(2);
		Assert.NotEqual(wealth, Wealth());
		Assert.False(reroll.activeInHierarchy);
		// With the box taken, the PVP window's own rank card shows the new stage.
		TestGame.Press("UIBoxContentPanel.BtnClose");
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		TestGame.Press("UIPvpPanel.BtnShowAwardInfo");
		Assert.Contains("uiAwardItem/txtStage: 19", TestGame.Show());
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void AtTheTopRankADanceOffMovesTheScore()
	{
		StartWithLineUp();
		PVPData.instance.SetData(ED_PvpData.PVPStage, "0");
		PVPPlayerManager.instance.SetModelRank();
		// At the top rank a win adds 10 and its exp to the score, a loss takes 10; the stage stays.
		DanceOff();
		EngineHost.RunSeconds(3);
		TestGame.Press("UIStage_VS.BtnWin");
		TestGame.Press("UIStage_VS.BtnExitFlow");
		Assert.Equal(12, PVPData.instance.GetInt(ED_PvpData.Score));
		Assert.Equal(12, PVPRecordData.instance.listItems[0].PlayerScoreChange);
		EngineHost.RunSeconds(1);
		DanceOff();
		TestGame.Press("UIStage_VS.BtnLose");
		TestGame.Press("UIStage_VS.BtnExitFlow");
		Assert.Equal(2, PVPData.instance.GetInt(ED_PvpData.Score));
		Assert.Equal(0, PVPData.instance.Stage);
	}
}
