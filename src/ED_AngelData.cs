/// <summary>
/// Single-member enum whose only member, details, has the value 0.
/// </summary>
public enum ED_AngelData
{
	details
}
