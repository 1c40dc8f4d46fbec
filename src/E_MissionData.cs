/// <summary>
/// Mission keys for three slots: ids 0 to 2, stars 3 to 5, counts 6 to 8, range pairs 9 to 14, then
/// PVEStarCount 15 to MissionGuideIndex 17.
/// </summary>
public enum E_MissionData
{
	Mission01Id,
	Mission02Id,
	Mission03Id,
	Mission01Star,
	Mission02Star,
	Mission03Star,
	Mission01Count,
	Mission02Count,
	Mission03Count,
	Mission01Range01,
	Mission01Range02,
	Mission02Range01,
	Mission02Range02,
	Mission03Range01,
	Mission03Range02,
	PVEStarCount,
	PVPStarCount,
	MissionGuideIndex
}
