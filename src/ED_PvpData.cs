/// <summary>
/// Pvp data keys numbered implicitly from Pos1 at 0 to ComboRecord at 18.
/// </summary>
public enum ED_PvpData
{
	Pos1,
	Pos2,
	Pos3,
	Pos4,
	ActionPos1,
	ActionPos2,
	Exp,
	PVPLevel,
	PVPName,
	Score,
	PVPStage,
	PVPFlower,
	WinStreakCount,
	HighStage,
	GetMatchTimeNum,
	NewMusicIds,
	LookAdTime,
	LookAdCount,
	ComboRecord
}
