/// <summary>
/// Explicit values leave gaps (3 to 10, 29, 46 and others); members after each explicit value count
/// on from it.
/// </summary>
public enum MissionType
{
	None,
	FinishStepByLevel,
	FinishLevel,
	AttackByPlayer = 11,
	AttackByQTE,
	CollectGold = 17,
	UpgradeMercenaryCount = 23,
	SaveRebornCoin = 25,
	FinishFloorCase,
	FinishStepByReward,
	FinishDanceLevel,
	/// <summary>
	/// StartDanceLevel is 30; the members after it run from 31 to 46.
	/// </summary>
	StartDanceLevel = 30,
	FinishDanceLevelByDancerCount,
	OpenBox,
	OpenBoxById,
	GetIncomeByWheel,
	GetDiamondByAngel,
	GetRecoinCoin,
	UpgradePlayer,
	UnlockFloor,
	UnlockFloorSkill,
	GetNewRole,
	GetRoleCount,
	UpgradeRole,
	RebornCount,
	GetPvpStar,
	WinStreak,
	/// <summary>
	/// WinDanceByAction is 47; GetGemCount ends at 54.
	/// </summary>
	WinDanceByAction = 47,
	PressPerfectCount,
	Combo10Count,
	FullClickForDance,
	UseRebornCount,
	PressGreatCount,
	GetPvpFlower,
	GetGemCount
}
