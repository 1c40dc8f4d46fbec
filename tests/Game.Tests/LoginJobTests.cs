/*
 * Runs login, cloud save and tutorial flows end to end, pressing buttons by name and waiting with
 * RunUntil on scene changes or server answers. LoginScreen makes a new save on the Loading scene,
 * and GuestLogin or the WeChat button carry on into the Game scene. CloudSave then reads the
 * player's LeanCloud UserData record by the object id that login leaves in UserDataManager. Tests
 * check both local stores and server records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using LeanCloud;
using UnityEngine;
using Xunit;
using ZenveRix;

/// <summary>Name entry, the tutorial, login and the cloud save.</summary>
public class LoginJobTests
{
	/// <summary>
	/// The name entered at the first tutorial step, as the player types it and taps OK, until the
	/// answer shows (by default: the player's profile saved on the server).
	/// </summary>
	static void EnterName(string name, Func<bool> answered = null)
	{
		// The name is typed through the end-edit handler before OK; callers expecting a refusal
		// pass a check for its toast in place of the default.
		TestGame.Press("UIGuide_NewName.OnEndEdit", name);
		TestGame.Press("UIGuide_NewName.BtnOk");
		Assert.True(TestGame.RunUntil(answered ?? (() => AV_Manager.hasPlayerData)));
	}

	/// <summary>A first start at the login screen, nobody signed in on this process.</summary>
	static void LoginScreen()
	{
		TestGame.NewSave();
		TestGame.Load("Loading", 60);
	}

	/// <summary>A first start, left as a guest through the login screen.</summary>
	internal static void GuestLogin()
	{
		LoginScreen();
		TestGame.Press("LoginSceneMono.BtnLoginGamer");
		WaitForScene("Game");
	}

	/// <summary>Waits for the scene the login or logout goes on to.</summary>
	static void WaitForScene(string scene)
	{
		Assert.True(TestGame.RunUntil(() => EngineHost.currentScene == scene));
		EngineHost.RunSeconds(2);
	}

	/// <summary>The player's cloud save on the server.</summary>
	static AVObject CloudSave()
	{
		// .Result blocks until the LeanCloud query answers.
		return new AVQuery<AVObject>("UserData").GetAsync(UserDataManager.ObjectID).Result;
	}

	[Fact]
	public void WeChatLoginKeepsTheSaveOnTheServerAcrossLogoutAndLogin()
	{
		LoginScreen();
		TestGame.Press("LoginSceneMono.BtnLoginByWeChat");
		WaitForScene("Game");
		// The WeChat login here takes the OS user and machine as the user id, which the cloud
		// record must carry too.
		string user = Environment.UserName + "@" + Environment.MachineName;
		Assert.Equal(user, UserLoginManager.UserID);
		Assert.Equal(user, CloudSave()["UserId"]);
		HeroData.instance.AddBasicValue(E_HeroAttribute.Gold, new BasicValue(1234));
		StatisticsData.instance.AddInt(E_Statistic.TapCount, 7);
		ModelRole role = RoleData.instance.allRoles[1];
		RoleData.instance.AddRoleCount(role, 50);
		role.Upgrade();
		(int id, int level, int count) saved = (role.templateID, role.level, role.count);
		TestGame.Press("UserLoginActive.BtnLogin");
		TestGame.Press("UserLoginActive.BtnLogout");
		WaitForScene("UserLogin");
		Assert.Equal("", UserLoginManager.UserID);
		Assert.Equal(0, HeroData.instance.Gold.intValue);
		Assert.Equal(0, StatisticsData.instance.GetInt(E_Statistic.TapCount));
		// A save from a version with one character fewer: its roles list lacks the first entry.
		AVObject save = new AVQuery<AVObject>("UserData").WhereEqualTo("UserId", user).FindAsync().Result.Single();
		Dictionary<string, string> roles = JsonSerializer.Deserialize<Dictionary<string, string>>(save["RoleData"].ToString());
		// Cutting up to the first '@' drops one role entry from the saved text, so the next login
		// must rebuild that role from the static table and still restore the upgraded role's level
		// and count.
		roles["Roles"] = roles["Roles"].Substring(roles["Roles"].IndexOf('@') + 1);
		save["RoleData"] = JsonSerializer.Serialize(roles);
		save.SaveAsync().Wait();
		TestGame.Press("LoginSceneMono.BtnLoginByWeChat");
		WaitForScene("Game");
		Assert.Equal(1234, HeroData.instance.Gold.intValue);
		Assert.Equal(7, StatisticsData.instance.GetInt(E_Statistic.TapCount));
		// Every static role id appears once in allRoles after the load, and every open role is one
		// of them.
		Assert.Equal(StaticJson<StaticRole>.Instance().allID.OrderBy(i => i), RoleData.instance.allRoles.Select(m => m.templateID).OrderBy(i => i));
		Assert.All(RoleData.instance.openRoles, m => Assert.Contains(m, RoleData.instance.allRoles));
		ModelRole back = RoleData.instance.GetRole(saved.id);
		Assert.Equal(saved, (back.templateID, back.level, back.count));
	}

	[Fact]
	public void InGameLoginBindsTheGuestOrSwitchesToTheBoundSave()
	{
		// The guest's 500 gold goes to the bound save. A later guest starts at 0, and its in-game
		// login offers a switch whose right button reloads through UserLogin into the bound save,
		// bringing the 500 back.
		GuestLogin();
		HeroData.instance.AddBasicValue(E_HeroAttribute.Gold, new BasicValue(500));
		TestGame.Press("UserLoginActive.BtnLogin");
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("用户绑定成功")));
		Assert.True(TestGame.RunUntil(() => UserDataManager.IsLogin));
		TestGame.Press("UserLoginActive.BtnLogout");
		WaitForScene("UserLogin");
		TestGame.Press("LoginSceneMono.BtnLoginGamer");
		WaitForScene("Game");
		Assert.Equal(0, HeroData.instance.Gold.intValue);
		TestGame.Press("UserLoginActive.BtnLogin");
		Assert.True(TestGame.RunUntil(() => TestGame.Find<UITipTwoButtonPanel>().gameObject.activeInHierarchy));
		TestGame.Press("UITipTwoButtonPanel.BtnRight");
		WaitForScene("UserLogin");
		WaitForScene("Game");
		Assert.Equal(500, HeroData.instance.Gold.intValue);
	}

	[Fact]
	public void SaveIsUploadedOnceADayWhenTheLoginScreenSignsIn()
	{
		LoginScreen();
		TestGame.Press("LoginSceneMono.BtnLoginByWeChat");
		WaitForScene("Game");
		GuideManager.instance.OpenAllGameSystem();
		// UpdatedAt shows an upload: re-entering through UserLogin the same day leaves it, and
		// moving UploadDataDate a day back makes the next entry change it.
		DateTime? uploaded = CloudSave().UpdatedAt;
		TestGame.Load("UserLogin");
		WaitForScene("Game");
		Assert.Equal(uploaded, CloudSave().UpdatedAt);
		HeroData.instance.SetData(E_HeroAttribute.UploadDataDate, DateTime.Now.AddDays(-1).Ticks.ToString());
		TestGame.Load("UserLogin");
		WaitForScene("Game");
		Assert.NotEqual(uploaded, CloudSave().UpdatedAt);
	}

	[Fact]
	public void NameEntrySavesTheNameAndThePlayersProfile()
	{
		TestGame.StartGame();
		// Naming moves the tutorial to TrainDance1 and stores the name locally and on the server
		// player object; the object id is awaited because the server save ends later.
		EnterName("小明");
		Assert.Equal("小明", PVPData.instance.GetData(ED_PvpData.PVPName));
		Assert.Equal(ED_Guide.TrainDance1, GuideData.instance.GetCurBaseStage());
		Assert.Equal("小明", AV_Manager.curPlayerObj["name"]);
		Assert.True(TestGame.RunUntil(() => AV_Manager.ObjectID == AV_Manager.curPlayerObj.ObjectId));
	}

	[Fact]
	public void NameEntryRefusesEmptySensitiveAndTakenNames()
	{
		TestGame.StartGame();
		// A record already named 小红 is saved first so the last entry meets a taken name; after all
		// four refusals the tutorial stays on NewName with no name stored.
		AVObject other = new AVObject("PVPData");
		other["name"] = "小红";
		other.SaveAsync();
		EnterName("", () => TestGame.Show().Contains("名字为空"));
		EnterName("官方小明", () => TestGame.Show().Contains("名字不能包含：官方"));
		EnterName("客服", () => TestGame.Show().Contains("名字不能包含：客服"));
		EnterName("小红", () => TestGame.Show().Contains("已经存在的名字，请重试"));
		Assert.Equal(ED_Guide.NewName, GuideData.instance.GetCurBaseStage());
		Assert.Equal("", PVPData.instance.GetData(ED_PvpData.PVPName));
	}

	/// <summary>The tutorial panel on screen, or null.</summary>
	static UIGuide_Base GuidePanel()
	{
		// SingleOrDefault throws when more than one tutorial panel is active, so each check also
		// proves that only one shows.
		return EngineHost.FindObjects(typeof(UIGuide_Base)).Cast<UIGuide_Base>().SingleOrDefault(p => p.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TutorialShowsTheCurrentStepsPanel()
	{
		TestGame.StartGame();
		Assert.IsType<UIGuide_NewName>(GuidePanel());
		EnterName("小明");
		Assert.IsType<UIGuide_TrainDance1>(GuidePanel());
		Assert.True(GameSystemData.instance.IsOpen(ED_GameSystem.PVP));
		Assert.Equal(3, RoleData.instance.hasRoles.Count);
		// Each later step is written straight into the store and the Game scene reloaded, so the
		// panel shown comes from the saved step alone.
		for (ED_Guide e = ED_Guide.TrainDance2; e <= ED_Guide.FloorCrisisGuide; e++)
		{
			GuideData.instance.SetData(ED_Guide.CurBaseStep, (int)e);
			TestGame.Load("Game", 2);
			Assert.Equal(e, GuidePanel().GuideType());
		}
	}

	/// <summary>Closes the tutor's dialog once its pointer animation has ended, after it shows that line.</summary>
	static void NextAfter(string line)
	{
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("txtDialog: " + line)));
		EngineHost.RunSeconds(1);
		TestGame.Press("UIGuideDialogCtrl.BtnNext");
	}

	[Fact]
	public void TutorialEndsWithTheFirstFundingRoundAndTheFirstFloorCrisis()
	{
		TestGame.StartPlayedGame(1e9);
		TestGame.UpgradeHero100();
		GuideData.instance.SetData(ED_Guide.CurBaseStep, (int)ED_Guide.Reborn);
		GuideData.instance.SetData(ED_Guide.PopQte, 1);
		TestGame.Load("Game");
		// A boss won brings the tutor to the funding button, the funding window and its confirmation.
		for (int i = 0; i < 1000 && LevelData.GetLevelNum() < 2; i++)
		{
			// Taps until the level count reaches 2, capped at 1000 rounds so the loop always ends.
			EngineHost.Tap();
			EngineHost.RunFrames(3);
		}
		NextAfter("去融资界面看看。");
		TestGame.Press("RebornBtn(Clone):UIBtnOpenWindow.OnClick");
		NextAfter("是时候进行<color=#FF0000FF>融资</color>了。");
		TestGame.Press("UIRebornPanel.BtnReborn");
		EngineHost.RunSeconds(1);
		TestGame.Press("UITipRebornPanel.BtnRight");
		Assert.Equal(ED_Guide.RebornFinised, GuidePanel().GuideType());
		EngineHost.RunSeconds(2);
		TestGame.Press("UIRebornAnimCtrl.BtnClose");
		NextAfter("融资成功，重新出发！");
		// The third floor's unlock brings the first crisis, which the tutor points at until it is resolved.
		HeroData.instance.AddBasicValue(E_HeroAttribute.Gold, new BasicValue(1000));
		TestGame.Press("FloorView_Buttom.BtnUnlock");
		for (int i = 0; i < 3; i++)
		{
			TestGame.Press("FloorView_Build.BtnUnlock");
		}
		NextAfter("楼层出现了<color=#FF0000FF>危机</color>，快去处理！");
		// Twenty clicks on the crisis case resolve it, which finishes the base tutorial and
		// removes the panel.
		for (int i = 0; i < 20; i++)
		{
			TestGame.Press("FloorViewCase.BtnClick");
		}
		Assert.Equal(ED_Guide.BaseFinished, GuideData.instance.GetCurBaseStage());
		Assert.Null(GuidePanel());
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void FinishedStepsOpenTheirSystemsButNeverMoveTheTutorialBack()
	{
		TestGame.NewSave();
		// The tutorial is marked done before the scene loads, so no panel shows. Marking every
		// step finished again from NewName on must open each system except Shop and Reborn,
		// without moving the stage back.
		GuideData.instance.GMFinishedAdd();
		TestGame.Load("Game");
		Assert.Null(GuidePanel());
		for (ED_Guide e = ED_Guide.NewName; e <= ED_Guide.FloorCrisisGuide; e++)
		{
			GuideManager.instance.SetBaseStepFinished(e);
		}
		foreach (ED_GameSystem system in Enum.GetValues(typeof(ED_GameSystem)))
		{
			Assert.Equal(system != ED_GameSystem.Shop && system != ED_GameSystem.Reborn, GameSystemData.instance.IsOpen(system));
		}
		Assert.True(GuideData.instance.IsFinishAll());
		Assert.Null(GuidePanel());
	}
}
