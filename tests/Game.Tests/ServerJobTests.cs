using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Jobs that rest on the server (mail and its tool, notices, the cloud save, the dance-off rival and the
/// ranking, the clock): each start is the built player in a process of its own, fed its commands as a piped
/// file, with a save folder (a device) and a server folder of the test's own.
/// </summary>
public class ServerJobTests : IClassFixture<ServerJobTests.Played>, IDisposable
{
	const string Guest = "run 60\npress LoginSceneMono.BtnLoginGamer\nwait 10\n";
	const string Again = "run 60\nwait 10\n";

	/// <summary>A device "a" through the game's own tutorial (named Tester) with its server, made once for the tests to copy.</summary>
	public sealed class Played : IDisposable
	{
		public readonly string dir = Path.Combine(Path.GetTempPath(), "server-jobs-played-" + Environment.ProcessId);

		public Played()
		{
			Run(dir, "a", Tutorial("Tester"));
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}
	}

	readonly string played;
	readonly string root = Path.Combine(Path.GetTempPath(), "server-jobs-" + Guid.NewGuid().ToString("N"));

	public ServerJobTests(Played played)
	{
		this.played = played.dir;
	}

	public void Dispose()
	{
		if (Directory.Exists(root))
		{
			Directory.Delete(root, true);
		}
	}

	/// <summary>player/tutorial.txt up to its closing look, played under that name.</summary>
	static string Tutorial(string name)
	{
		string file = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../player/tutorial.txt"));
		return file.Substring(0, file.LastIndexOf("show")).Replace("OnEndEdit Tester", "OnEndEdit " + name);
	}

	/// <summary>One start of the player on that save folder and the server folder under root; what it printed, no error or refused command among it.</summary>
	static string Run(string root, string save, string commands, string scene = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		if (scene != null)
		{
			info.ArgumentList.Add(scene);
		}
		info.Environment["GAME_DATA_PATH"] = Path.Combine(root, save);
		info.Environment["GAME_SERVER_PATH"] = Path.Combine(root, "server");
		using (Process player = Process.Start(info))
		{
			player.StandardInput.Write(commands + "quit\n");
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			Assert.DoesNotContain("[Error]", output);
			Assert.DoesNotMatch("nothing (to|pressed)", output);
			return output;
		}
	}

	string Start(string save, string commands, string scene = null)
	{
		return Run(root, save, commands, scene);
	}

	/// <summary>This test's folders start as the played device "a" and its server.</summary>
	void FromPlayed()
	{
		foreach (string file in Directory.GetFiles(played, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(root, Path.GetRelativePath(played, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
	}

	static int[] Gems(string output)
	{
		return Regex.Matches(output, "textGem: (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
	}

	[Fact]
	public void MailFromTheToolArrivesTheNextDayPaysItsGemsAndIsDeleted()
	{
		FromPlayed();
		Assert.Contains("txtLog: mail is enabled!", Start("tool", "press UIServerEditorCtrl.BtnUploadMail\npress UIServerEditorCtrl.BtnEnableMail\nshow\n", "ServerEditor"));
		Start("a", Again + "background 86400\n");
		string[] shown = Start("a", Again + "show\npress UIMailInfo.BtnGetAward\nwait 5\nshow\npress UIMailInfo.BtnDelMail\nwait 1\nshow\n").Split("> show");
		Assert.Contains("prbMail(Clone)/txtTitle: 新春大礼包", shown[1]);
		Assert.Equal(Gems(shown[1]).Single() + 90, Gems(shown[2]).Single());
		Assert.DoesNotContain("新春大礼包", shown[3]);
	}

	[Fact]
	public void NoticePutOnTheServerShowsAndOpens()
	{
		FromPlayed();
		string file = Path.Combine(root, "server", "LeanCloud.json");
		JsonNode server = JsonNode.Parse(File.ReadAllText(file));
		server["classes"]["Notice"] = JsonNode.Parse("[{\"title\": \"停服公告\", \"desc\": \"今晚维护\", \"image\": \"0\", \"isPop\": true}]");
		File.WriteAllText(file, server.ToJsonString());
		string shown = Start("a", Again + "press BtnNotice:UIBtnOpenWindow.OnClick\nwait 1\npress UINoticeInfo.BtnOpen\nwait 1\nshow\n");
		Assert.Contains("UINoticeCtrl(Clone)/goParent/prbItem(Clone)/txtTitle: 停服公告", shown);
		Assert.Contains("prbWindows(Clone)/txtDesc: 今晚维护", shown);
	}

	[Fact]
	public void SaveBoundToWeChatComesBackOnAnotherDevice()
	{
		string bound = Start("a", Guest + "type inputAddGold 1\nwait 1\npress UserLoginActive.BtnLogin\nwait 2\nshow\n");
		Assert.Contains("用户绑定成功", bound);
		Assert.Contains("textGold: 1\n", bound);
		string back = Start("b", "run 60\npress LoginSceneMono.BtnLoginByWeChat\nwait 10\nshow\n");
		Assert.DoesNotContain("判断为新用户", back);
		Assert.Contains("textGold: 1\n", back);
	}

	[Fact]
	public void DanceOffFindsTheOtherPlayerAndTheRankingListsBoth()
	{
		FromPlayed();
		Start("b", Tutorial("Bob"));
		string shown = Start("b", Again + "press PvpBtn:UIBtnOpenWindow.OnClick\nwait 1\npress UIPvpPanel.BtnFightDancer\nwait 1\npress UIPVPFindEnemy.ToPvp\nwait 60\npress UIStage_VS.BtnExitFlow\nwait 1\npress UIPvpPanel.BtnOpenRank\nwait 1\nshow\n");
		Assert.Contains("UIPvpRecordPanel/parent/prbItem(Clone)/txtEnemyName: Tester", shown);
		Assert.Contains("parentCur/prbItemCur(Clone)/txtName: Tester", shown);
		Assert.Contains("parentCur/prbItemCur(Clone)/txtName: Bob", shown);
	}

	/// <summary>
	/// A day spent on the login screen counts from the server's next answer on; the next start goes on from the
	/// day signed, and a day in the background brings the second sign-in day.
	/// </summary>
	[Fact]
	public void ServerClockGoesOnFromTheLastStartSoTheNextSignInDayComes()
	{
		const string Sign = "press Activity:UIBtnOpenWindow.OnClick\npress UISignManager.OnSign\nwait 3\nshow\n";
		Start("a", "run 60\nbackground 86400\npress LoginSceneMono.BtnLoginGamer\nwait 10\n" + Sign);
		Assert.Contains("当前不能签到", Start("a", Again + Sign + "background 86400\n"));
		string shown = Start("a", Again + Sign);
		Assert.DoesNotContain("当前不能签到", shown);
		Assert.Contains("textGold: 500\n", shown);
	}
}
