/*
 * Drives the game through TestGame and EngineHost to check the meta features end to end: the
 * server-editor mail tool and mail delivery, server notices, the daily wish, the statistics
 * window, settings and help pages, localization, the developer panel, match sharing and the rate
 * button. Server records are written and read with LeanCloud's AVObject and AVQuery, so a test can
 * plant mails or notices before the game starts and then check what the client changed. Server
 * calls finish asynchronously, so tests press controls by "Type.Method" paths and poll with
 * RunUntil. To check that data survives a restart, a test quits the engine, calls
 * TestGame.ForgetStores and reads the data again.
 */
using System;
using System.Linq;
using LeanCloud;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveRix;

/// <summary>Mail and its tool, notices, wish, statistics, settings, share, rating and the developer panel.</summary>
public class MetaJobTests
{
	/// <summary>A new game named at the first tutorial step (which saves the player's profile), then past the tutorial.</summary>
	static void StartNamedGame()
	{
		// The Game scene is loaded first so the naming step's UI exists to be pressed.
		TestGame.Load("Game");
		TestGame.Press("UIGuide_NewName.OnEndEdit", "小明");
		TestGame.Press("UIGuide_NewName.BtnOk");
		// Waits for the profile's server round trip to finish. Asserting RunUntil's result fails
		// the test here instead of letting it go on with no profile.
		Assert.True(TestGame.RunUntil(() => AV_Manager.hasPlayerData));
		GuideManager.instance.OpenAllGameSystem();
	}

	/// <summary>Types into the input field of that name and ends the edit.</summary>
	static void Type(string field, object text)
	{
		// Matches the GameObject name among all InputField objects, so First throws and fails the
		// test if the field name is wrong.
		InputField input = (InputField)EngineHost.FindObjects(typeof(InputField)).First(c => c.name == field);
		// ToString lets callers pass numbers, such as the parts of DateTime.Now.
		input.text = text.ToString();
		// Setting text does not fire onEndEdit, so the end-edit listeners are invoked by hand with
		// the new text.
		input.onEndEdit.Invoke(input.text);
	}

	/// <summary>The mail tool: a reward mail enabled from today on.</summary>
	static void SendMail()
	{
		TestGame.Load("ServerEditor");
		Type("inputTimeEnableYear", DateTime.Now.Year);
		Type("inputTimeEnableMonth", DateTime.Now.Month);
		Type("inputTimeEnableDay", DateTime.Now.Day);
		// With hour 0 of today, the enable time is already past, so the mail is open when the game
		// starts right after.
		Type("inputTimeEnableHour", 0);
		TestGame.Press("UIServerEditorCtrl.SetEnableTime", "");
		TestGame.Press("UIServerEditorCtrl.BtnUploadMail");
		// The upload runs asynchronously. Enabling before the tool reports success would find no
		// mail, which is the "mail is null!" case checked in the first test.
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("create successed")));
		TestGame.Press("UIServerEditorCtrl.BtnEnableMail");
	}

	/// <summary>
	/// Read fresh on each use, so a count taken before an action can be compared with one taken
	/// after.
	/// </summary>
	static int Gems { get { return HeroData.instance.Diamond; } }

	/// <summary>A mail saved on the server as the tool saves one, open from the given day on for a month.</summary>
	static AVObject SaveMail(string title, string json, bool global, int fromDay)
	{
		// Writes the same fields the tool writes, as checked in
		// MailToolCreatesAndEnablesAGlobalMail. The open window runs from fromDay days after
		// today's midnight to 30 days after it.
		AVObject mail = new AVObject("Mail");
		mail["title"] = title;
		mail["text"] = "";
		mail["json"] = json;
		mail["isGlobal"] = global;
		mail["enableTime"] = DateTime.Now.Date.AddDays(fromDay);
		mail["disableTime"] = DateTime.Now.Date.AddDays(30);
		// The save task is not awaited.
		mail.SaveAsync();
		return mail;
	}

	[Fact]
	public void MailToolCreatesAndEnablesAGlobalMail()
	{
		TestGame.NewSave();
		TestGame.Load("ServerEditor");
		// Enabling before any upload must report that there is no mail.
		TestGame.Press("UIServerEditorCtrl.BtnEnableMail");
		Assert.Contains("mail is null!", TestGame.Show());
		// With the gem amount set to 0, the uploaded json holds only the 100003:50 entry checked
		// below.
		TestGame.Press("UIServerEditorCtrl.SetMailDiamond", "0");
		TestGame.Press("UIServerEditorCtrl.BtnUploadMail");
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("create successed")));
		// Single also asserts that the upload made exactly one Mail record.
		AVObject mail = new AVQuery<AVObject>("Mail").FindAsync().Result.Single();
		Assert.Equal("100003:50", mail["json"]);
		// An uploaded mail starts as not global and opens at tomorrow's midnight. Only
		// BtnEnableMail sets isGlobal, and the second query reads it back from the server.
		Assert.Equal(false, mail["isGlobal"]);
		Assert.Equal(DateTime.Now.Date.AddDays(1), mail["enableTime"]);
		TestGame.Press("UIServerEditorCtrl.BtnEnableMail");
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("mail is enabled!")));
		Assert.Equal(true, new AVQuery<AVObject>("Mail").FindAsync().Result.Single()["isGlobal"]);
	}

	[Fact]
	public void MailArrivesPaysOnceAndIsDeleted()
	{
		TestGame.NewSave();
		SendMail();
		StartNamedGame();
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("新春大礼包")));
		int gems = Gems;
		TestGame.Press("UIMailInfo.BtnGetAward");
		EngineHost.RunSeconds(5);
		// 100 gems fly as 30 drops, each stored rounded to a whole gem.
		Assert.Equal(gems + 90, Gems);
		Assert.Equal(50, HeroData.instance.rebornCoin.intValue);
		// A second claim pays nothing: the gem count stays the same and the already-claimed
		// message shows.
		TestGame.Press("UIMailInfo.BtnGetAward");
		EngineHost.RunSeconds(5);
		Assert.Equal(gems + 90, Gems);
		Assert.Contains("此邮件已经领取", TestGame.Show());
		TestGame.Press("UIMailInfo.BtnDelMail");
		EngineHost.RunSeconds(1);
		// Deleting the mail empties both the stored inbox and the window.
		Assert.Empty(MailData.instance.inboxMails);
		Assert.DoesNotContain("新春大礼包", TestGame.Show());
	}

	[Fact]
	public void MailManagerTakesOpenGlobalMailsAndThePlayersOwnMailOnce()
	{
		TestGame.NewSave();
		// The three planted mails are not global, global but opening tomorrow, and global and open
		// today with a count that is not a number. Only the last one arrives, and it arrives
		// without an award.
		SaveMail("停用", "100002:1", false, 0);
		SaveMail("明天", "100002:1", true, 1);
		SaveMail("坏附件", "100002:x", true, 0);
		StartNamedGame();
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("坏附件")));
		Assert.Single(MailData.instance.inboxMails);
		Assert.False(MailData.instance.inboxMails[0].hasAward);
		// The player's own mail, named on the player's profile, comes in the next session.
		AVObject own = SaveMail("补偿 kf@game.com|客服", "100003:10", false, 0);
		// The profile's mail field holds the id of the player's own mail. curPlayerObj is cleared
		// and needGetPlayerData is set so that reloading Game fetches the profile again.
		AV_Manager.curPlayerObj["mail"] = own.ObjectId;
		AV_Manager.curPlayerObj.SaveAsync();
		AV_Manager.curPlayerObj = null;
		AV_Manager.needGetPlayerData = true;
		TestGame.Load("Game");
		Assert.True(TestGame.RunUntil(() => TestGame.Show().Contains("补偿")));
		Assert.Equal(2, MailData.instance.inboxMails.Count);
		// Once the mail is taken, the profile's mail field on the server becomes the string "0",
		// so the same mail is not delivered again.
		Assert.True(TestGame.RunUntil(() => new AVQuery<AVObject>("PVPData").GetAsync(AV_Manager.ObjectID).Result["mail"].Equals("0")));
		// A later start reads the inbox back from the save, the separators in the title kept.
		EngineHost.Quit();
		TestGame.ForgetStores();
		// Index 1 is the player's own mail, which came after the global one.
		Assert.Equal("补偿 kf@game.com|客服", MailData.instance.inboxMails[1].title);
	}

	[Fact]
	public void NoticeIsReadFromTheServerAndShown()
	{
		TestGame.NewSave();
		AVObject notice = new AVObject("Notice");
		notice["title"] = "停服公告";
		notice["desc"] = "今晚维护 kf@game.com|客服";
		notice["image"] = "http://example.com/notice.png";
		notice["isPop"] = true;
		notice.SaveAsync();
		StartNamedGame();
		// The notice arrives asynchronously, so the test polls until the list holds it.
		Assert.True(TestGame.RunUntil(() => NoticeData.instance.list.Count == 1));
		// The notice window is opened through its UIBtnOpenWindow, found by GameObject name.
		EngineHost.FindObjects(typeof(UIBtnOpenWindow)).Cast<UIBtnOpenWindow>().First(b => b.name == "BtnNotice").OnClick();
		EngineHost.RunFrames(5);
		Assert.Contains("停服公告", TestGame.Show());
		TestGame.Press("UINoticeInfo.BtnOpen");
		EngineHost.RunFrames(5);
		// After opening, the description appears on two lines of the shown UI.
		Assert.Equal(2, TestGame.Show().Split('\n').Count(l => l.Contains("今晚维护")));
		Assert.True(NoticeData.instance.list[0].isLooked);
		// The sprite stays null even though an image URL was saved.
		Assert.Null(NoticeData.instance.list[0].sprite);
		// A later start reads the notice back from the save.
		EngineHost.Quit();
		TestGame.ForgetStores();
		Assert.Equal("今晚维护 kf@game.com|客服", NoticeData.instance.list[0].desc);
	}

	/// <summary>Moves the stored wish back by that many days.</summary>
	static void WishMadeDaysAgo(int days)
	{
		// Stores the wish time as DateTime ticks in text form. In the tests below, 1 day makes the
		// wish claimable and 2 days make it lapse.
		WishData.instance.SetData(ED_Wish.Time, DateTime.Now.AddDays(-days).Ticks.ToString());
	}

	[Fact]
	public void WishIsMadeTodayAndTakenTomorrow()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("Activity:UIBtnOpenWindow.OnClick");
		TestGame.Press("UIAcivityCtrl.BtnOpenWish");
		// Items with no model are skipped; the wish picked is the one whose reward id is 100002.
		UIWishItem gemWish = EngineHost.FindObjects(typeof(UIWishItem)).Cast<UIWishItem>().First(i => i.model != null && i.model.rewardId == 100002);
		gemWish.BtnItemByWishSelect();
		TestGame.Press("UIWishCtrl.BtnSetWish");
		Assert.Contains("许愿成功，记得明日前来领取哦！", TestGame.Show());
		Assert.Equal(gemWish.model.templateID, WishData.instance.GetInt(ED_Wish.Index));
		WishMadeDaysAgo(1);
		int gems = Gems;
		TestGame.Press("UIWishCtrl.BtnTakeWish");
		// Whether the wish was granted is read from the popup title before the popup closes. A
		// granted wish pays 30 gems and any other pays 2, as asserted below.
		bool granted = TestGame.Show().Split('\n').Any(l => l.EndsWith("txtTitle: 许愿成功"));
		// The popup's show animation lets the claim be tapped once it ends.
		EngineHost.RunSeconds(1);
		TestGame.Press("UIWishTakeAward.BtnTakeAward");
		EngineHost.RunSeconds(5);
		Assert.DoesNotContain("UIWishTakeAward", TestGame.Show());
		Assert.Equal(gems + (granted ? 30 : 2), Gems);
		// Claiming clears both the stored index and the current wish.
		Assert.Equal(0, WishData.instance.GetInt(ED_Wish.Index));
		Assert.Null(WishManager.instance.curWish);
	}

	[Fact]
	public void WishWaitsADayAndLapsesAfterTheNext()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("Activity:UIBtnOpenWindow.OnClick");
		TestGame.Press("UIAcivityCtrl.BtnOpenWish");
		// Setting a wish with nothing selected only shows the selection prompt.
		TestGame.Press("UIWishCtrl.BtnSetWish");
		Assert.Contains("请选择想要实现的奖励", TestGame.Show());
		TestGame.Press("UIWishItem.BtnItemByWishSelect");
		TestGame.Press("UIWishCtrl.BtnSetWish");
		// Taking the wish on the day it was made is refused.
		TestGame.Press("UIWishCtrl.BtnTakeWish");
		Assert.Contains("今日已许过愿望，记得明日前来领取！", TestGame.Show());
		TestGame.Press("UIWishItem.BtnItemByWishSelect");
		Assert.Contains("领取了当前许愿物品后才能再次许愿", TestGame.Show());
		// With the wish two days old, switching to the sign tab and back makes the wish view read
		// it again. The wish is then dropped, and the flag for the lapse tip is set.
		WishMadeDaysAgo(2);
		TestGame.Press("UIAcivityCtrl.BtnOpenSign");
		TestGame.Press("UIAcivityCtrl.BtnOpenWish");
		Assert.Null(WishManager.instance.curWish);
		Assert.True(WishManager.instance.isTipWishOutTime);
		Assert.Equal(0, WishData.instance.GetInt(ED_Wish.Index));
	}

	/// <summary>The value the statistics window shows in the row of that count.</summary>
	static string Row(E_Statistic e)
	{
		// Rows not active in the hierarchy are skipped, so the value comes from the row on screen.
		// First throws if the window is not open.
		return EngineHost.FindObjects(typeof(UIStatisticsItem)).Cast<UIStatisticsItem>().First(i => i.e_Type == e && i.gameObject.activeInHierarchy).txtValue.text;
	}

	[Fact]
	public void StatisticsWindowShowsTheCountsAsTheyGrow()
	{
		TestGame.StartPlayedGame();
		for (int i = 0; i < 3; i++)
		{
			EngineHost.Tap();
			// A frame after each tap lets the tap be counted.
			EngineHost.Frame();
		}
		string taps = StatisticsData.instance.GetData(E_Statistic.TapCount);
		Assert.Equal("3", taps);
		TestGame.Press("UIHeroLvPanel.BtnOpenCurGameInfo");
		Assert.Equal(taps, Row(E_Statistic.TapCount));
		Assert.Contains("TapCount/valueTxt: " + taps, TestGame.Show());
		EngineHost.Tap();
		EngineHost.Frame();
		// The open window updates while it is shown, without being reopened.
		Assert.Equal("4", Row(E_Statistic.TapCount));
		StatisticsData.instance.SetData(E_Statistic.GameTime, "3700");
		// 3700 s is one hour (3600 s) plus 100 s, which is one whole minute, so the row reads 1时1分
		// and the leftover 40 s are not shown.
		Assert.Equal("1时1分", Row(E_Statistic.GameTime));
	}

	[Fact]
	public void SettingsSaveTheVolumesWhenClosedAndHelpPagesTurn()
	{
		TestGame.StartPlayedGame();
		Assert.DoesNotContain("txtDanceMusic", TestGame.Show());
		TestGame.Click("BtnSetting");
		TestGame.Press("UISettingPanel.OnDanceMusic", "0.5");
		TestGame.Press("UISettingPanel.OnMainMusic", "0.25");
		Assert.Contains("txtMainMusic: 25%", TestGame.Show());
		// Closing the panel stores both volumes in PlayerPrefs. The default of 1 in the reads
		// below would expose a missing key.
		TestGame.Click("UISettingPanel(Clone)/BtnClose/button");
		EngineHost.RunSeconds(1);
		Assert.DoesNotContain("txtDanceMusic", TestGame.Show());
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("RhythmVolume", 1));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume", 1));
		// Opened again, it shows the volumes set before.
		TestGame.Click("BtnSetting");
		EngineHost.RunSeconds(1);
		Assert.Contains("txtDanceMusic: 50%", TestGame.Show());
		// Said captures the log of the group-join press, and the join is then remembered in
		// PlayerPrefs as 1.
		Assert.Contains("QQ stand-in: opened group dance_club_players", TestGame.Said(() => TestGame.Press("UISettingPanel.BtnAddQQ")));
		Assert.DoesNotContain("未安装手机QQ", TestGame.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("joinQQGroup", 0));
		// Both volumes are put back to full so later tests do not inherit 0.5 and 0.25.
		RhythmManager.volume = 1;
		SoundManager.musicVolume = 1;
		UIHelpPanel help = TestGame.Find<UIHelpPanel>();
		TestGame.Press("UIHelpPanel.BtnNext");
		TestGame.Press("UIHelpPanel.BtnNext");
		TestGame.Press("UIHelpPanel.BtnNext");
		// Pages are the help panel's first children, and only one of them is active at a time.
		Func<int, bool> page = i => help.transform.GetChild(i).gameObject.activeSelf;
		Assert.Equal(new[] { false, false, true }, new[] { page(0), page(1), page(2) });
		TestGame.Press("UIHelpPanel.BtnPre");
		Assert.Equal(new[] { false, true, false }, new[] { page(0), page(1), page(2) });
	}

	[Fact]
	public void LocalizationReadsTheSavedLanguagesColumn()
	{
		TestGame.StartGame();
		Assert.Equal("男", Localization.GetStr(600089));
		Assert.Equal("zh_Hans", LocalizationData.instance.GetData(E_Local.Language));
		// The new language is saved, but strings already loaded stay Chinese until the Game scene
		// loads again.
		Localization.instance.SetLanguage(E_Language.en_US);
		Assert.Equal("男", Localization.GetStr(600089));
		TestGame.Load("Game");
		Assert.Equal("Male", Localization.GetStr(600089));
		// Switching back and reloading leaves the default language in place for later tests.
		Localization.instance.SetLanguage(E_Language.zh_Hans);
		TestGame.Load("Game");
	}

	[Fact]
	public void DeveloperPanelButtonsDoWhatTheySay()
	{
		TestGame.StartPlayedGame(0);
		Type("inputAddGold", "1000");
		Type("inputAddGem", "50");
		// "5x" is not a number, so the gem count stays at 50.
		Type("inputAddGem", "5x");
		Type("inputRebornCoin", "20");
		Assert.Equal(1000, HeroData.instance.Gold.intValue);
		Assert.Equal(50, Gems);
		Assert.Equal(20, HeroData.instance.rebornCoin.intValue);
		// Filling the stage and eating the current food leads into the boss flow. Eating again
		// finishes level 1.
		TestGame.Press("GM.BtnFullStage");
		TestGame.Press("GM.BtnEatCurFood");
		EngineHost.RunFrames(30);
		Assert.True(BattleFlow.IsBossFlow());
		TestGame.Press("GM.BtnEatCurFood");
		EngineHost.RunFrames(30);
		Assert.Equal(2, LevelData.GetLevelNum());
		Type("inputLevel", "60");
		Type("inputStage", "3");
		// The typed level applies at once, while its label needs a few frames.
		Assert.Equal(60, LevelData.GetLevelNum());
		EngineHost.RunFrames(5);
		Assert.Contains("levelInfo/textLevel: 60", TestGame.Show());
		Assert.Equal(3, LevelData.StageCount());
		// Back down to a level the customers' tables already hold, and on from there.
		LevelData.instance.FinishedLevel();
		Type("inputLevel", "20");
		LevelData.instance.FinishedLevel();
		EngineHost.RunFrames(5);
		// Finishing at level 20 shows 21, so levels carry on from the typed value.
		Assert.Contains("levelInfo/textLevel: 21", TestGame.Show());
		// Each press moves the time scale by 0.5: up from 1 to 1.5, then back to 1.
		TestGame.Press("GM.BtnAddTimeScale");
		Assert.Equal(1.5f, Time.timeScale);
		Assert.Contains("当前时间倍数1.5", TestGame.Show());
		TestGame.Press("GM.BtnNavTimeScale");
		Assert.Equal(1f, Time.timeScale);
		TestGame.Press("GM.OnStepSlider", "15");
		TestGame.Press("GM.BtnSetPvpStep");
		// The slider value is stored only when BtnSetPvpStep is pressed.
		Assert.Equal(15, PVPData.instance.GetInt(ED_PvpData.PVPStage));
		TestGame.Press("UIHeroLvPanel.BtnOpenCurGameInfo");
		TestGame.Press("GM.BtnClosePanel");
		EngineHost.RunSeconds(1);
		// Closing the developer panel also closes the statistics window opened just before it.
		Assert.DoesNotContain("累计点击数", TestGame.Show());
		TestGame.Press("GM.BtnClearLocalData");
		// Clearing local data resets gold to 0 and the level to 1.
		Assert.Equal(0, HeroData.instance.Gold.intValue);
		Assert.Equal(1, LevelData.GetLevelNum());
	}

	[Fact]
	public void MatchRewardSharedWithItsScreenshotIsPaidOnceMore()
	{
		LoginJobTests.GuestLogin();
		TestGame.Press("GM.OnStepSlider", "15");
		TestGame.Press("GM.BtnSetPvpStep");
		// The rank model is refreshed after the stage is set, so GetAward returns the stage 15
		// box.
		PVPPlayerManager.instance.SetModelRank();
		ModelVersusRank box = PVPMatchManager.instance.GetAward();
		int boxGems = box.diamond.intValue;
		int gems = Gems;
		TestGame.Press("UIPvpMatchDropCtrl.BtnShare");
		Assert.Contains("舞段15宝箱", TestGame.Show());
		string shared = TestGame.Said(() => TestGame.Press("UIShareCtrl.BtnShare"));
		// The share text names the box and the screenshot saved as Share.png under
		// persistentDataPath.
		Assert.Contains("share \"青春尬舞院周赛信封\": 舞段15宝箱 (" + Application.persistentDataPath + "/Share.png)", shared);
		Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/Share.png"));
		Assert.Equal(gems + boxGems, Gems);
		TestGame.Press("UIShareCtrl.BtnShare");
		// A second press on the same share panel pays nothing.
		Assert.Equal(gems + boxGems, Gems);
		// Shared again for the same rank: the box's gems once more, not the doubled ones.
		TestGame.Press("UIPvpMatchDropCtrl.BtnShare");
		TestGame.Press("UIShareCtrl.BtnShare");
		Assert.Equal(gems + 2 * boxGems, Gems);
	}

	[Fact]
	public void RateButtonAsksForAReview()
	{
		TestGame.StartGame();
		string log = TestGame.Said(() => TestGame.Press("UIBtnRateGame.OnClick"));
		Assert.Contains("StoreReview stand-in: review dialog requested", log);
		Assert.Contains("点击了评论", log);
		// The click must log the review request and the click message without raising an engine
		// error.
		Assert.Equal(0, EngineHost.errorCount);
	}
}
