/// <summary>
/// Achievement award kinds from Gold at 1 to DropBox at 6; 0 matches no member.
/// </summary>
public enum E_AchAward
{
	Gold = 1,
	Gem,
	Reborn,
	Action,
	StaticDropBox,
	DropBox
}
