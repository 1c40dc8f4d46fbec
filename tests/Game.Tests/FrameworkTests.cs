/*
 * Checks the saved stores and static tables through the game's classes: one store's text
 * round-trips through PlayerPrefs, ClearData and ExternalLoad. Table lookups give empty text or 0
 * for unknown ids and columns.
 */
using UnityEngine;
using Xunit;

/// <summary>The saved stores and the static tables every job reads, through the game's own classes.</summary>
public class FrameworkTests
{
	[Fact]
	public void StoreDefaultsSavesAndLoadsAgain()
	{
		TestGame.NewSave();
		Assert.Equal(1, HeroData.instance.Level);
		Assert.Equal(0, ShopGiftData.instance.GetInt(ED_ShopGift.OtherId));
		// The value mixes @, |, quotes and Chinese text, so the round trip shows these characters
		// come back unchanged.
		LocalizationData.instance.SetData(E_Local.Language, "1@标题@\"引号\"|2");
		string saved = LocalizationData.instance.SaveData();
		Assert.Equal(saved, PlayerPrefs.GetString("LocalizationData"));
		LocalizationData.instance.ClearData();
		Assert.Equal("", LocalizationData.instance.GetData(E_Local.Language));
		Assert.False(PlayerPrefs.HasKey("LocalizationData"));
		LocalizationData.instance.ExternalLoad(saved);
		Assert.Equal("1@标题@\"引号\"|2", LocalizationData.instance.GetData(E_Local.Language));
	}

	[Fact]
	public void TablesByIdByPositionAndByBuiltColumn()
	{
		ModelBase<StaticRole> role = ModelBase<StaticRole>.GetData(110001);
		Assert.Equal(StaticRole.Instance().GetStr(110001, "Name"), role.GetStr("Name"));
		Assert.NotEqual("", role.GetStr("Name"));
		Assert.Equal("", role.GetStr("noSuchColumn"));
		Assert.Equal(0, role.GetInt("noSuchColumn"));
		// An unknown id still yields a model whose reads give 0 instead of failing.
		Assert.Equal(0, ModelBase<StaticRole>.GetData(999999).GetInt("quality"));
		Assert.Equal(100002, new ModelActivity(1).GetInt("rewardId"));
		Assert.Equal(3, StaticFloorCrisis.Instance().MinTime);
		Assert.Equal("40", new ModelRoleLvup(1, 1).GetCostStr());
		Assert.Equal("10", new ModelRoleLvup(3, 1).GetCostStr());
		Assert.True(GlobalParms.GetInt("max_level") > 0);
	}
}
