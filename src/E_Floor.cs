/// <summary>
/// Floor data keys numbered implicitly from NeedUnlockBuildIndex at 0 to HighUnlockBuildCount at 4.
/// </summary>
public enum E_Floor
{
	NeedUnlockBuildIndex,
	UnlockIndex,
	Detail,
	HighUnlockFloorCount,
	HighUnlockBuildCount
}
