/// <summary>
/// Statistic keys with sparse explicit values: 0, 4, 14, 16, 17, 20, 33 and 35 to 39 are
/// unassigned, FinishedAchievementCount is 41 and RMBCount stands alone at 100.
/// </summary>
public enum E_Statistic
{
	FinishStep = 1,
	CollectGoldCount,
	FinishedLevelCount,
	AutoAtkSpeed = 5,
	FloorLevelUpCount,
	EatBossCount,
	TapCount,
	AwakeCount,
	BuyInRebornCount,
	EatLucyDumpling,
	AngelLuckyCount,
	CritEatCount,
	QteAttackCount = 15,
	GameTimeForDay = 18,
	GameTime,
	PlayerHighLevel = 21,
	FloorHightCount,
	CollectRoleCount,
	ClearFloorCase,
	CollectDanceCoin,
	DanceBattleCount,
	FloorLevelHighSum,
	FinishedPvpStep,
	LoginDayCount,
	WinDanceCount,
	WinSteakDanceCount,
	FinishedMission,
	OpenDailyBox = 34,
	OpenBoxCount = 40,
	FinishedAchievementCount,
	RMBCount = 100
}
