/// <summary>
/// Dance kinds where T01 to T05 equal 1 to 5 and All equals 6.
/// </summary>
public enum DanceType
{
	T01 = 1,
	T02 = 2,
	T03 = 3,
	T04 = 4,
	T05 = 5,
	All = 6
}
