/// <summary>
/// Single-member enum whose only member, Language, has the value 0.
/// </summary>
public enum E_Local
{
	Language
}
