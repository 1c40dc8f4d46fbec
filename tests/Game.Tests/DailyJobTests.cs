/*
 * Drives daily sign-in, missions with their daily box, and achievements through their windows and
 * handlers, checking the gem, card and save data that result. Start gives each test a played save
 * with five seconds run. Gems reads the diamond count as an int. Live finds the first active
 * component that matches. SignedYesterday rewrites the sign data so the last sign falls on the
 * previous day, then reopens the window.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenveRix;

/// <summary>Daily sign-in, missions with their daily box, and achievements, from their windows on screen.</summary>
public class DailyJobTests
{
	static int Gems
	{
		// The diamond value is converted to int, so gem counts compare as whole numbers.
		get { return HeroData.instance.Diamond; }
	}

	/// <summary>A played save with the drops of its first building landed.</summary>
	static void Start()
	{
		TestGame.StartPlayedGame();
		EngineHost.RunSeconds(5);
	}

	static T Live<T>(Func<T, bool> which) where T : Component
	{
		// Inactive or pooled copies are skipped through activeInHierarchy. First throws if no live
		// component matches.
		return EngineHost.FindObjects(typeof(T)).Cast<T>().First(c => c.gameObject.activeInHierarchy && which(c));
	}

	static void SignedYesterday(int days)
	{
		SignData.instance.SumDays = days;
		// LastDate is stored as the Ticks, as a string, of midnight on the day before the game's
		// current time.
		SignData.instance.SetData(ED_Sign.LastDate, TimeManager.nowTime.AddDays(-1).Date.Ticks.ToString());
		// The window shows the new state once closed and opened again.
		TestGame.Click("UIAcivityCtrl/BtnClose");
		TestGame.Press("Activity:UIBtnOpenWindow.OnClick");
	}

	[Fact]
	public void SignInOnceADay()
	{
		Start();
		int gems = Gems;
		TestGame.Press("Activity:UIBtnOpenWindow.OnClick");
		TestGame.Press("UISignManager.OnSign");
		EngineHost.RunSeconds(5);
		Assert.Equal(1, SignData.instance.SumDays);
		Assert.Equal(TimeManager.nowTime.Date.Ticks.ToString(), SignData.instance.GetData(ED_Sign.LastDate));
		// The first day pays 20 gems. A second sign on the same day is refused and leaves SumDays
		// at 1.
		Assert.Equal(gems + 20, Gems);
		TestGame.Press("UISignManager.OnSign");
		Assert.Contains("当前不能签到", TestGame.Show());
		Assert.Equal(1, SignData.instance.SumDays);
		// Closed and opened again a day later, the window pays the second day's 500 gold.
		TestGame.Click("UIAcivityCtrl/BtnClose");
		// One full day, 86400 seconds, passes with the game in the background.
		EngineHost.Background(86400);
		TestGame.Press("Activity:UIBtnOpenWindow.OnClick");
		double gold = HeroData.instance.Gold.largeValue;
		gems = Gems;
		TestGame.Press("UISignManager.OnSign");
		EngineHost.RunSeconds(5);
		Assert.Equal(2, SignData.instance.SumDays);
		Assert.Equal(gems, Gems);
		// The 500 to 510 range allows for the gold earned during the five seconds run after the
		// sign.
		Assert.InRange(Math.Round(HeroData.instance.Gold.largeValue - gold), 500, 510);
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void SignRewardsByDay()
	{
		Start();
		TestGame.Press("Activity:UIBtnOpenWindow.OnClick");
		// With two days signed, this sign is the third. It pays five cards of role 110001 and
		// opens the box window.
		SignedYesterday(2);
		Assert.True(SignManager.instance.CanSign());
		TestGame.Press("UISignManager.OnSign");
		Assert.Equal(5, RoleData.instance.GetRole(110001).count);
		Assert.True(UIBoxContentPanel.instance.gameObject.activeSelf);
		SignedYesterday(3);
		TestGame.Press("UISignManager.OnSign");
		Assert.Contains("获取签到奖励成功", TestGame.Show());
		// With three days signed, the fourth sign records sign model 4.
		Assert.Equal(new[] { 4 }, SignData.instance.GetHasModels().Select(m => m.templateID));
		// After seven days signing is no longer possible and the sign cycle is finished.
		SignedYesterday(7);
		Assert.False(SignManager.instance.CanSign());
		Assert.True(SignData.instance.IsFinished());
	}

	[Fact]
	public void MissionPaysWhenDoneAndSwapsAfterAnAd()
	{
		Start();
		int gems = Gems;
		// The three starting missions, in slot order.
		Assert.Equal(new[] { 10, 34, 19 }, MissionManager.instance.missions.Select(m => m.id));
		for (int i = 0; i < 3; i++)
		{
			TestGame.Press("UIHeroLvPanel.Upgrade");
		}
		// The reward popup shows the done mission and the new one, then drops the gems.
		EngineHost.RunSeconds(0.5f);
		// Three upgrades finish mission 10 in slot 0, which pays 5 gems and one PVE star, and
		// mission 6 takes its place.
		Assert.Contains("goFsm/newItem/textDesc: 升级楼层5次", TestGame.Show());
		EngineHost.RunSeconds(5);
		Assert.Equal(gems + 5, Gems);
		Assert.Equal(1, MissionData.instance.GetData(E_MissionData.PVEStarCount));
		Assert.Equal(6, MissionManager.instance.missions[0].id);
		Assert.Contains("升级楼层5次", TestGame.Show());
		UIMissionItem row = Live<UIMissionItem>(r => r.name.StartsWith("mission_34"));
		TestGame.Click(row.name + "/btnReplace");
		// Replacing mission 34 is refused while the guide index is below 6.
		Assert.Contains("请先完成当前新手任务", TestGame.Show());
		MissionData.instance.SetData(E_MissionData.MissionGuideIndex, 6);
		Program.Click(row.name + "/btnReplace");
		Assert.Equal(34, MissionManager.instance.missions[1].id);
		EngineHost.RunFrames(2);
		// The click keeps slot 1 at 34 until two frames pass. Then a new id, different from the
		// missions shown before, takes its place.
		Assert.DoesNotContain(MissionManager.instance.missions[1].id, new[] { 0, 34, 6, 19 });
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void MissionBoxNeedsAllStarsOnceADay()
	{
		Start();
		// The box needs five PVE and three PVP stars, so 5 and 2 are refused.
		MissionData.instance.SetData(E_MissionData.PVEStarCount, 5);
		MissionData.instance.SetData(E_MissionData.PVPStarCount, 2);
		TestGame.Press("UIMissionCtrl.BtnGetBox");
		Assert.Contains("领取条件未达成", TestGame.Show());
		MissionData.instance.SetData(E_MissionData.PVPStarCount, 3);
		// The record time is read before the claim. The claim moves it exactly one day on and
		// resets PVE stars to 0.
		DateTime due = TimeManager.GetDateTime(MissionStrData.instance.StrRecordTime);
		TestGame.Press("UIMissionCtrl.BtnGetBox");
		Assert.True(RoleData.instance.hasRoles.Count > 0);
		Assert.True(UIBoxContentPanel.instance.gameObject.activeSelf);
		Assert.Equal(0, MissionData.instance.GetData(E_MissionData.PVEStarCount));
		Assert.Equal(due.AddDays(1), TimeManager.GetDateTime(MissionStrData.instance.StrRecordTime));
		MissionData.instance.SetData(E_MissionData.PVEStarCount, 5);
		MissionData.instance.SetData(E_MissionData.PVPStarCount, 3);
		// Even with all stars, a second claim before the refresh is refused.
		TestGame.Press("UIMissionCtrl.BtnGetBox");
		Assert.Contains("领取条件未达成", TestGame.Show());
		// A refresh time one minute in the past lets the box be claimed again within two seconds.
		// The open count stays at the single claim.
		MissionStrData.instance.SetData(E_MissionStrData.RefreshTime, TimeManager.nowTime.AddMinutes(-1).Ticks.ToString());
		EngineHost.RunSeconds(2);
		Assert.True(MissionData.instance.CanGetBox);
		Assert.Equal(1, StatisticsData.instance.GetInt(E_Statistic.OpenDailyBox));
	}

	[Fact]
	public void MissionRewardIsHalvedWithoutAStar()
	{
		Start();
		// With PVE stars already at 5, the finished mission adds no star, and its 5 gems are
		// halved to 2.
		MissionData.instance.SetData(E_MissionData.PVEStarCount, 5);
		int gems = Gems;
		for (int i = 0; i < 3; i++)
		{
			TestGame.Press("UIHeroLvPanel.Upgrade");
		}
		Assert.Equal(5, MissionData.instance.GetData(E_MissionData.PVEStarCount));
		EngineHost.RunSeconds(5);
		Assert.Equal(gems + 2, Gems);
	}

	[Fact]
	public void AchievementPaysReachedStepOnly()
	{
		Start();
		int gems = Gems;
		// Achievement 500002 is already reached after the start's drops. Claiming it moves it to
		// step 1 for 5 gems and shows the next target.
		UIAchieveItem gold = Live<UIAchieveItem>(i => i.model.templateID == 500002);
		gold.BtnGet();
		EngineHost.RunSeconds(5);
		Assert.Equal(1, AchievementData.instance.GetStep(500002));
		Assert.Equal(gems + 5, Gems);
		Assert.Contains("累计收集 10K现金", TestGame.Show());
		// Achievement 500001 is not reached, so it is refused and stays at step 0.
		Live<UIAchieveItem>(i => i.model.templateID == 500001).BtnGet();
		Assert.Contains("成就未完成", TestGame.Show());
		Assert.Equal(0, AchievementData.instance.GetStep(500001));
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void AchievementRewardKindsAndChain()
	{
		Start();
		// Statistics are stored as strings.
		StatisticsData.instance.SetData(E_Statistic.FinishedLevelCount, "5");
		StatisticsData.instance.SetData(E_Statistic.CollectRoleCount, "1");
		UIAchieveItem level = Live<UIAchieveItem>(i => i.model.templateID == 500022);
		// Achievement 500022 pays ten cards of role 110001, and 500023 pays action 130002.
		level.BtnGet();
		Assert.Equal(10, RoleData.instance.GetRole(110001).count);
		Live<UIAchieveItem>(i => i.model.templateID == 500023).BtnGet();
		Assert.Contains(130002, RoleActionData.instance.GetData(ED_RoleAction.Action));
		// One claim has already been made, so STEP_MAX − 1 more claims reach the last step. The
		// row then shows the next achievement in the chain, 500024.
		for (int i = 1; i < ModelAchievement.STEP_MAX; i++)
		{
			level.BtnGet();
		}
		Assert.Equal(500024, level.model.templateID);
		Assert.Equal(5, AchievementData.instance.GetStep(500022));
		StatisticsData.instance.SetData(E_Statistic.CollectGoldCount, "500");
		// 500 gold collected against a 1K target gives 0.5.
		Assert.Equal(0.5f, AchievementData.instance.GetPercent("1K", E_Statistic.CollectGoldCount));
	}
}
