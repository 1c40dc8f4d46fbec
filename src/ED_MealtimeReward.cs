/// <summary>
/// Keys for a stored year, month, day and hour, numbered 0 to 3.
/// </summary>
public enum ED_MealtimeReward
{
	lastYear,
	lastMonth,
	lastDay,
	lastHour
}
