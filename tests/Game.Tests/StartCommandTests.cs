using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The start's fingers: press reaches what a button would, click, hold, pointer positions, places among one path.</summary>
public class StartCommandTests
{
	[Fact]
	public void PressReachesNeitherHiddenNorPrivateHandlersAndReportsBadArguments()
	{
		TestGame.StartPlayedGame();
		int gems = HeroData.instance.Diamond;
		Assert.Contains("nothing to press", TestGame.Said(() => TestGame.Press("ShopManager.BuyShopItemSuccess")));
		Assert.Contains("nothing pressed", TestGame.Said(() => TestGame.Press("UIShopMonthCardCtrl.BtnTake")));
		Assert.Contains("nothing pressed", TestGame.Said(() => TestGame.Press("QTEManager.OnClick")));
		Assert.Contains("bad argument", TestGame.Said(() => TestGame.Press("ShopUnityListener.ProcessPurchase", "x")));
		TestGame.Click("goBuy/btnBuy");
		Assert.Contains("购买失败：PaymentDeclined", TestGame.Show());
		Assert.Equal(gems, HeroData.instance.Diamond);
		// The overload the argument converts to: the mail tool's text one, whose own parse fails.
		TestGame.Load("ServerEditor");
		TestGame.Press("UIServerEditorCtrl.SetMailDiamond", "abc");
		Assert.Equal(1, EngineHost.errorCount);
	}

	[Fact]
	public void OneOfSeveralObjectsOfOnePathIsPickedByItsPlace()
	{
		TestGame.StartPlayedGame();
		TestGame.Press("prbBoxItem(Clone)#3:UIShopBoxItem.OnClick");
		Assert.Contains("pnlShopBox/txtLeftBtn: 300", TestGame.Show());
	}

	[Fact]
	public void HoldingTheBackgroundAttacksAgainAndAgain()
	{
		TestGame.StartPlayedGame();
		EngineHost.Hold(2);
		EngineHost.Frame();
		Assert.True(StatisticsData.instance.GetInt(E_Statistic.TapCount) > 5);
		Assert.False(InputListener.isLongTap);
	}

	static void RunToBeat(int beat)
	{
		for (int i = 0; i < 3000 && RhythmManager.instance.curSample < 88200 + (beat - 1) * 22050 - 1500; i++)
		{
			EngineHost.Frame();
		}
	}

	static string At(double x, double y)
	{
		return FormattableString.Invariant($"{x},{y}");
	}

	/// <summary>The numbers of the first line of the screen that holds the words.</summary>
	static float[] Numbers(string screen, string words)
	{
		string line = screen.Split('\n').First(l => l.Contains(words));
		return Regex.Matches(line.Substring(line.IndexOf(words)), @"-?[\d.]+").Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>
	/// Song 142001: the swipe section from beat 17 shows four prompts, hit on beats 21-24; the one
	/// with an arrow is pressed on its beat, when it is the first still on screen, at the place show
	/// prints of it. Gives that place and the arrow's angle anticlockwise from up.
	/// </summary>
	static float[] PressTheSwipeOnItsBeat()
	{
		RhythmPvpJobTests.StartWithLineUp();
		PVPData.instance.AddNewMusicIds(new[] { 142001 });
		TestGame.Press("UIPopupCtrl.ShowPvpPanel");
		TestGame.Press("UIPvpPanel.BtnFightDancer");
		EngineHost.RunSeconds(1);
		TestGame.Press("UIPVPFindEnemy.ToPvp");
		RunToBeat(21);
		UIQteSwipeObj swipe = EngineHost.FindObjects(typeof(UIQteSwipeObj)).Cast<UIQteSwipeObj>().First(o => o.gameObject.activeSelf && o.isSwipe);
		float[] arrow = Numbers(TestGame.Show(), "arrow at ");
		RunToBeat(21 + swipe.showIndex - 17);
		TestGame.Press("UIQteSwipeObj.OnDragStart", At(arrow[0], arrow[1]));
		return arrow;
	}

	[Fact]
	public void SwipeAndJoinPromptsAreGradedFromPointerPositions()
	{
		// The swipe, along its arrow.
		float[] arrow = PressTheSwipeOnItsBeat();
		double angle = arrow[2] * Math.PI / 180;
		TestGame.Press("UIQteSwipeObj.OnDrag", At(arrow[0] - 150 * Math.Sin(angle), arrow[1] + 150 * Math.Cos(angle)));
		Assert.Contains("ComboLevel/text: Perfect", TestGame.Show());
		// The join section's first chain, as show prints it: pressed at its start on beat 29,
		// dragged to its end on beat 30.
		RunToBeat(29);
		float[] chain = Numbers(TestGame.Show(), "chain ");
		TestGame.Press("UIQteJoinObj.OnPress", At(chain[0], chain[1]));
		RunToBeat(30);
		int combo = ComboManager.instance.curCombo;
		TestGame.Press("UIQteJoinObj.OnDrag", At(chain[2], chain[3]));
		Assert.Equal(combo + 1, ComboManager.instance.curCombo);
		Assert.Contains("ComboLevel/text: Perfect", TestGame.Show());
	}

	[Fact]
	public void ASwipeMirroredAcrossTheVerticalIsAMiss()
	{
		// The arrow of this song's swipe points well off the vertical, so its mirror is far from it.
		float[] arrow = PressTheSwipeOnItsBeat();
		double angle = arrow[2] * Math.PI / 180;
		Assert.InRange(Math.Abs(Math.Sin(angle)), 0.5, 1);
		TestGame.Press("UIQteSwipeObj.OnDrag", At(arrow[0] + 150 * Math.Sin(angle), arrow[1] + 150 * Math.Cos(angle)));
		Assert.Contains("ComboLevel/text: Miss", TestGame.Show());
	}
}
