/// <summary>
/// Two pvp record keys numbered implicitly: CurRecord is 0 and Record is 1.
/// </summary>
public enum ED_PvpRecord
{
	CurRecord,
	Record
}
