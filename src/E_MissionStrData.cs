/// <summary>
/// String mission keys: the three mission counts are 0 to 2 and RefreshTime is 3.
/// </summary>
public enum E_MissionStrData
{
	Mission01Count,
	Mission02Count,
	Mission03Count,
	RefreshTime
}
