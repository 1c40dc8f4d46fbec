/// <summary>
/// Reborn data keys numbered implicitly: BadCount to BuyItemCount are 0 to 4, ItemLevel1 to 6 are 5
/// to 10, BonusValue1 to 10 are 11 to 20, curBonusId 21 to 26, curBonusStep 27 to 32.
/// </summary>
public enum ED_RebornData
{
	BadCount,
	AdviseCount,
	BestCount,
	NewBestCount,
	BuyItemCount,
	ItemLevel1,
	ItemLevel2,
	ItemLevel3,
	ItemLevel4,
	ItemLevel5,
	ItemLevel6,
	BonusValue1,
	BonusValue2,
	BonusValue3,
	BonusValue4,
	BonusValue5,
	BonusValue6,
	BonusValue7,
	BonusValue8,
	BonusValue9,
	BonusValue10,
	curBonusId1,
	curBonusId2,
	curBonusId3,
	curBonusId4,
	curBonusId5,
	curBonusId6,
	curBonusStep1,
	curBonusStep2,
	curBonusStep3,
	curBonusStep4,
	curBonusStep5,
	curBonusStep6
}
