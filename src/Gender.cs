/// <summary>
/// UNKNOW is 0, so a default Gender value reads as UNKNOW.
/// </summary>
public enum Gender
{
	UNKNOW,
	MALE,
	FEMALE
}
