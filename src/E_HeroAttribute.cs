/// <summary>
/// Hero attribute keys numbered implicitly 0 to 16, so inserting a member shifts every later value.
/// </summary>
public enum E_HeroAttribute
{
	Gold,
	Diamond,
	RebornCoin,
	OfflineTime,
	OfflineAward,
	Level,
	WheelStartTime,
	WheelId,
	WheelSkillTime,
	NextRebornCoin,
	LastRebornTime,
	FreeTimeCount,
	OfflineTimeByMain,
	UploadDataDate,
	LastLoginTime,
	BuyMonthCardTime,
	LastGetMonthCardAwardTime
}
