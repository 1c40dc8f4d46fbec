/// <summary>
/// Guide step keys: CurBaseStep to FloorCrisisGuide run 0 to 27, BaseFinished jumps to 49 with
/// PopQte 50 and TakeAchAward 51, and TipRole to TipRebornSkill run 70 to 74.
/// </summary>
public enum ED_Guide
{
	CurBaseStep,
	NewName,
	TrainDance1,
	TrainDance2,
	TrainDance3,
	TrainDance4,
	SetRoleToDance,
	TakeAchAction,
	SetActionToDance,
	NewMission,
	TrainDance5,
	TrainDanceFinished,
	GivePlayerGold,
	UnlockBuild,
	UpgradePlayer,
	UnlockFloor,
	SetRoleToFloor,
	UpgradeFloor,
	UnlockFloor2,
	TakeShopFreeBox,
	GiveUp,
	Wheel,
	WheelFinished,
	Restart,
	Reborn,
	RebornFinised,
	FloorCrisis,
	FloorCrisisGuide,
	BaseFinished = 49,
	PopQte,
	TakeAchAward,
	TipRole = 70,
	TipRoleUpgrade,
	TipRoleHandBook,
	TipReborn,
	TipRebornSkill
}
