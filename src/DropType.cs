/// <summary>
/// Drop kinds numbered implicitly, from Gold at 0 to RebornToCurrent at 4.
/// </summary>
public enum DropType
{
	Gold,
	Gem,
	Skill,
	Reborn,
	RebornToCurrent
}
