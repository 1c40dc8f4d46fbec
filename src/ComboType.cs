/// <summary>
/// Hit grades numbered 1 to 4, so the default value 0 matches no member.
/// </summary>
public enum ComboType
{
	Perfect = 1,
	Great = 2,
	Good = 3,
	Miss = 4
}
