using System;
using LeanCloud;
using UnityEngine;
using Xunit;

/// <summary>
/// The weekly match reward and the leaderboard, the PVP history, a dance-off lost in
/// the background, the rank-ladder activity and the handbook.
/// </summary>
public class PvpExtrasJobTests : IDisposable
{
	/// <summary>The server's clock back to today for the tests that follow.</summary>
	public void Dispose()
	{
		TimeManager.RefreshCurTime(DateTime.Now);
	}

	/// <summary>
	/// A played save with its player record on the server, as the tutorial's naming step leaves it.
	/// As on a fresh start, the server's clock is today.
	/// </summary>
	static void Start()
	{
		TimeManager.RefreshCurTime(DateTime.Now);
		TestGame.StartPlayedGame();
		AV_Manager.instance.needUploadPlayerFirst = true;
		TestGame.RunUntil(() => AV_Manager.ObjectID != string.Empty);
	}

	/// <summary>Climbs stages, as won flowers do, and lets the boxes of new best stages land.</summary>
	static void Climb(int stages)
	{
		for (int i = 0; i < stages; i++)
		{
			PVPPlayerManager.instance.AddFlower(PVPPlayerManager.instance.modelRank.Flower + 1);
		}
		EngineHost.RunSeconds(3);
	}

	/// <summary>Three dancers and a dance card on stage, as the tutorial leaves them.</summary>
	static void LineUp()
	{
		RoleData roles = RoleData.instance;
		for (int i = 0; i < 3; i++)
		{
			roles.AddRoleCount(roles.allRoles[i], 1);
			PVPData.instance.SetPos(i, roles.allRoles[i]);
		}
		RoleActionData.instance.AddAction(130001);
		PVPData.instance.SetAction(0, StaticRoleDance.Instance().GetModel(130001));
	}

	/// <summary>The line-up, the PVP window open and a dance-off started.</summary>
	static void StartDanceOff()
	{
		LineUp();
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		TestGame.Press("UIPvpPanel.BtnFightDancer");
		EngineHost.RunSeconds(1);
		TestGame.Press("UIPVPFindEnemy.ToPvp");
		EngineHost.RunSeconds(1);
	}

	static void ServerTimeAfter(TimeSpan span)
	{
		TimeManager.RefreshCurTime(DateTime.Now + span);
		EngineHost.RunSeconds(2);
	}

	static string Toast()
	{
		return TestGame.Find<Toast>().toastStr.text;
	}

	// ---- 22: weekly match and leaderboard ----

	[Fact]
	public void WeeklyMatchEndPaysTheStageBoxAndShowsTheNewStage()
	{
		Start();
		Climb(5);
		Assert.Equal(15, PVPData.instance.Stage);
		BasicValue gold = HeroData.instance.Gold;
		ServerTimeAfter(TimeSpan.FromDays(7));
		Assert.True(HeroData.instance.Gold > gold);
		Assert.Contains("UIPvpMatchDropCtrl/txtBoxName: " + StaticJson<StaticVersusRank>.Instance().GetModelByStage(15).BoxName, TestGame.Show());
		TestGame.Press("UIPvpMatchDropCtrl.BtnOpenAward");
		string shown = TestGame.Show();
		Assert.Contains("itemOld/txtStageName: 舞段15", shown);
		Assert.Contains("itemNew/txtStageName: 舞段19", shown);
		Assert.Equal(19, PVPData.instance.Stage);
		Assert.Equal(1, RedPointData.instance.GetData(ED_RedPoint.PvpMatch));
		TestGame.Press("UIPvpMatchDropCtrl.BtnCloseNewStage");
		Assert.Equal(0, RedPointData.instance.GetData(ED_RedPoint.PvpMatch));
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void WeeklyMatchRules()
	{
		// The Game scene entered a second time (a switch of account) still settles the match.
		Start();
		TestGame.Load("Game");
		// The lowest stage has no box: its flowers go and the new-stage panel shows 0.
		PVPPlayerManager.instance.AddFlower(2);
		ServerTimeAfter(TimeSpan.FromDays(7));
		Assert.Equal(0, PVPData.instance.Flower);
		Assert.Contains("UIPvpMatchDropCtrl/txtSumFlower: 0", TestGame.Show());
		// Two weeks missed roll the stage table twice: stage 15 falls to 19 after one, to 20 after two.
		Climb(5);
		ServerTimeAfter(TimeSpan.FromDays(21));
		Assert.Equal(20, PVPData.instance.Stage);
		Assert.Equal(2, PVPData.instance.Flower);
		// No dance-off starts in the match's last minutes.
		TimeManager.RefreshCurTime(PVPMatchManager.nextFinishTime.AddSeconds(-100));
		EngineHost.RunSeconds(1);
		StartDanceOff();
		Assert.StartsWith("当前比赛已经结束", Toast());
		Assert.NotEqual(BattleFlowType.DancerBattle, BattleFlow.curFlow.FlowType());
	}

	[Fact]
	public void LeaderboardListsTheStageByFlowersAndTheSeasonByScore()
	{
		Start();
		string[] names = { "阿A", "阿B", "阿C", "阿D" };
		int[] scores = { 30, 0, 50, 0 };
		int[] flowers = { 1, 2, 0, 5 };
		for (int i = 0; i < names.Length; i++)
		{
			AVObject o = new AVObject("PVPData");
			o["name"] = names[i];
			o["score"] = scores[i];
			o["step"] = i < 2 ? 0 : 20;
			o["flower"] = flowers[i];
			o.SaveAsync();
		}
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		TestGame.Press("UIPvpPanel.BtnOpenRank");
		TestGame.RunUntil(() => TestGame.Show().Contains("阿D"));
		string shown = TestGame.Show();
		int d = shown.IndexOf("parentCur/prbItemCur(Clone)/txtName: 阿D");
		Assert.True(d >= 0 && d < shown.IndexOf("parentCur/prbItemCur(Clone)/txtName: 阿C"));
		Assert.DoesNotContain("txtName: 阿A", shown);
		TestGame.Press("UIPVPRankPanel.BtnSpc");
		TestGame.RunUntil(() => TestGame.Show().Contains("prbItemSpc(Clone)/txtName: 阿"));
		shown = TestGame.Show();
		int c = shown.IndexOf("parentSpc/prbItemSpc(Clone)/txtName: 阿C");
		Assert.True(c >= 0 && c < shown.IndexOf("parentSpc/prbItemSpc(Clone)/txtName: 阿A"));
		Assert.DoesNotContain("parentSpc/prbItemSpc(Clone)/txtName: 阿B", shown);
	}

	// ---- 23: PVP history ----

	[Fact]
	public void HistoryListsTheDanceOffsOnThePvpWindow()
	{
		Start();
		StartDanceOff();
		string enemy = PVPServerData.instance.GetData(ED_ServerData.PVPName);
		TestGame.Press("UIStage_VS.BtnLose");
		EngineHost.RunSeconds(2);
		TestGame.Press("UIStage_VS.BtnExitFlow");
		Assert.Contains("UIPvpRecordPanel/parent/prbItem(Clone)/txtEnemyName: " + enemy, TestGame.Show());
		Assert.Equal(-1, PVPRecordData.instance.listItems[0].PlayerFlowerChange);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void HistoryRules()
	{
		// At the top stage a match is shown by its score: a given-up match costs 10, the rival gains them.
		Start();
		Climb(20);
		StartDanceOff();
		TestGame.Press("UIStage_VS.BtnLose");
		EngineHost.RunSeconds(2);
		TestGame.Press("UIStage_VS.BtnExitFlow");
		string shown = TestGame.Show();
		Assert.Contains("prbItem(Clone)/txtPlayerScore: -10", shown);
		Assert.Contains("prbItem(Clone)/txtEnemyScore: 10", shown);
		// Ten matches are kept: the oldest goes, on the window too.
		PvpRecordItem oldest = PVPRecordData.instance.listItems[0];
		for (int i = 0; i < 10; i++)
		{
			PVPRecordData.instance.SetPerRecord();
			PVPRecordData.instance.SetCurAndSave();
		}
		EngineHost.RunFrames(1);
		Assert.Equal(10, PVPRecordData.instance.listItems.Count);
		Assert.Equal(10, TestGame.Show().Split("txtEnemyName").Length - 1);
		Assert.DoesNotContain(oldest, PVPRecordData.instance.listItems);
	}

	// ---- 24: dance-off lost in the background ----

	[Fact]
	public void DanceOffLeftInTheBackgroundTooLongIsLost()
	{
		Start();
		StartDanceOff();
		Assert.Equal(BattleFlowType.DancerBattle, BattleFlow.curFlow.FlowType());
		EngineHost.Background(61);
		EngineHost.RunFrames(2);
		Assert.Equal(BattleFlowType.NormalStage, BattleFlow.curFlow.FlowType());
		Assert.Equal(-1, PVPRecordData.instance.listItems[0].PlayerFlowerChange);
		Assert.True(TestGame.Find<UIPvpFaildByOffline>().transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void BackgroundRules()
	{
		// The handbook dance is only paused, however long.
		Start();
		LineUp();
		OpenHandBook();
		TestGame.Press("UIMusicItem.BtnByHandBook");
		EngineHost.Background(61);
		EngineHost.RunFrames(2);
		Assert.Equal(BattleFlowType.DancerHandBook, BattleFlow.curFlow.FlowType());
		TestGame.Press("UIStage_HandBook.BtnExit");
		// A short stay in the background: the dance-off goes on.
		StartDanceOff();
		EngineHost.Background(30);
		EngineHost.RunFrames(2);
		Assert.Equal(BattleFlowType.DancerBattle, BattleFlow.curFlow.FlowType());
		Assert.Empty(PVPRecordData.instance.listItems);
	}

	// ---- 25: rank-ladder activity ----

	[Fact]
	public void LadderRewardIsTakenOnce()
	{
		Start();
		Climb(1);
		TestGame.Press("Activity:UIBtnOpenWindow.OnClick");
		TestGame.Press("UIAcivityCtrl.BtnOpenPvpStep");
		int gems = HeroData.instance.Diamond;
		TestGame.Press("UIA_PvpStepItem.BtnGet");
		EngineHost.RunSeconds(3);
		int got = HeroData.instance.Diamond;
		Assert.Equal(gems + 20, got);
		Assert.Contains("prbItem(Clone)/txtButton: 已领取", TestGame.Show());
		TestGame.Press("UIA_PvpStepItem.BtnGet");
		EngineHost.RunSeconds(3);
		Assert.Equal("已领取", Toast());
		Assert.Equal(got, HeroData.instance.Diamond);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void LadderRules()
	{
		// A stage not reached yet gives nothing.
		Start();
		Climb(1);
		TestGame.Press("Activity:UIBtnOpenWindow.OnClick");
		TestGame.Press("UIAcivityCtrl.BtnOpenPvpStep");
		// The second row, stage 18, picked by its place among the rows of one path.
		TestGame.Press("prbItem(Clone)#2:UIA_PvpStepItem.BtnGet");
		Assert.Equal("未到达段位", Toast());
		// A week after the record was made the activity is over: stages climbed then no longer count.
		ServerTimeAfter(TimeSpan.FromDays(8));
		Climb(1);
		int gems = HeroData.instance.Diamond;
		TestGame.Press("prbItem(Clone)#2:UIA_PvpStepItem.BtnGet");
		Assert.Equal("活动已结束", Toast());
		Assert.Equal(19, A_PvpStepData.instance.CurStep);
		Assert.Equal(gems, HeroData.instance.Diamond);
	}

	// ---- 26: handbook ----

	static void OpenHandBook()
	{
		TestGame.Press("UIPopupCtrl.ShowRolePanel");
		TestGame.Press("UIRolePanel.BtnHandBook");
	}

	[Fact]
	public void HandbookDancesAStyleSong()
	{
		Start();
		LineUp();
		OpenHandBook();
		Assert.Contains("prbGroup(Clone)/txtTitle: 流行", TestGame.Show());
		TestGame.Press("UIMusicItem.BtnByHandBook");
		Assert.Equal(BattleFlowType.DancerHandBook, BattleFlow.curFlow.FlowType());
		Assert.EndsWith(",音乐：流行舞曲", Toast());
		Assert.Contains("uiHandBook/txtMusicName: 流行舞曲", TestGame.Show());
		// The song ends (28 s), its popup's button leads back to the handbook.
		EngineHost.RunSeconds(32);
		TestGame.Press("UIStage_HandBook.BtnHide");
		EngineHost.RunSeconds(1);
		Assert.Equal(BattleFlowType.NormalStage, BattleFlow.curFlow.FlowType());
		Assert.Contains("prbGroup(Clone)/txtTitle: 流行", TestGame.Show());
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void HandbookStylesListTheirOwnSongsAndMoves()
	{
		Start();
		OpenHandBook();
		Assert.Matches("txtTitle: ACG\r?\n.*txtName: ACG舞曲", TestGame.Show());
		foreach (HandBookGroup group in HandBookManager.instance.grpHandBook)
		{
			string style = StaticAchievementDance.GetDanceDesc(group.intTp);
			Assert.All(group.musicAch, a => Assert.StartsWith(style, a.modelMusic.Info));
			Assert.All(group.listModelRoleDance, m => Assert.StartsWith(style, m.Name));
		}
	}

	[Fact]
	public void HandbookMovesShowOnlyWhenUnlocked()
	{
		Start();
		OpenHandBook();
		// Every style has two moves, and each move button answers.
		for (int i = 1; i <= HandBookManager.instance.grpHandBook.Count * 2; i++)
		{
			TestGame.Find<Toast>().toastStr.text = "";
			TestGame.Click("btnAction" + (1 - i % 2) + "#" + (i + 1) / 2);
			Assert.Equal("未解锁此动作", Toast());
		}
		Assert.Equal(0, EngineHost.errorCount);
		RoleActionData.instance.AddAction(130001);
		TestGame.Click("btnAction0");
		TestGame.Press("UIHandBookPanel.BtnDetail");
		Assert.Contains("UITopInfoCtrl/parentPanel/item_130001/txtName: 流行舞步1", TestGame.Show());
	}
}
