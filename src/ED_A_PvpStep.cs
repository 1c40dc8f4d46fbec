/// <summary>
/// Pvp step keys with CurStep 0, CanGet1 to CanGet7 as 1 to 7, and GetMaxNum 8.
/// </summary>
public enum ED_A_PvpStep
{
	CurStep,
	CanGet1,
	CanGet2,
	CanGet3,
	CanGet4,
	CanGet5,
	CanGet6,
	CanGet7,
	GetMaxNum
}
