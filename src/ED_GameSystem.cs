/// <summary>
/// Game system identifiers numbered implicitly, from Achievement at 0 to FloorCrisis at 13.
/// </summary>
public enum ED_GameSystem
{
	Achievement,
	Role,
	QTE,
	Shop,
	Mission,
	Angel,
	PVP,
	Wheel,
	Reborn,
	OffLineAward,
	PVPMatch,
	Floor,
	RepeatFlow,
	FloorCrisis
}
