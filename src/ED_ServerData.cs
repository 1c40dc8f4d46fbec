/// <summary>
/// Server data keys where Id1 to Id4 are 0 to 3, 4 is skipped and Level1 starts at 5.
/// </summary>
public enum ED_ServerData
{
	Id1,
	Id2,
	Id3,
	Id4,
	Level1 = 5,
	Level2,
	Level3,
	Level4,
	ActionPos1,
	ActionPos2,
	PlayerLevel,
	PVPName,
	Score,
	Stage,
	PVPLevel,
	SkillValue700067,
	SkillValue700101,
	RebornItemCount
}
