using UnityEngine;
using Xunit;

/// <summary>The start: Loading goes on to UserLogin and Game by itself, and the Game scene starts its managers and the battle flow.</summary>
public class StartTests
{
	[Fact]
	public void LoadingGoesThroughLoginToTheBattle()
	{
		TestGame.NewSave();
		TestGame.Load("Loading", 60);
		Assert.Equal("UserLogin", EngineHost.currentScene);
		TestGame.Press("LoginSceneMono.BtnLoginGamer");
		EngineHost.RunSeconds(10);
		Assert.Equal("Game", EngineHost.currentScene);
		Assert.NotNull(BattleManager.instance);
		Assert.NotNull(EnemyManager.instance);
		Assert.Equal(BattleFlowType.NormalStage, BattleFlow.curFlow.FlowType());
		Assert.Contains("普通订单", TestGame.Show());
		Assert.Equal(0, EngineHost.errorCount);
	}

	[Fact]
	public void SaveIsWrittenOnQuitAndReadBack()
	{
		TestGame.StartGame();
		HeroData.instance.AddBasicValue(E_HeroAttribute.Gold, new BasicValue(1234));
		EngineHost.Quit();
		EngineHost.Reset();
		Assert.Contains("1234", PlayerPrefs.GetString("HeroData", ""));
	}
}
