/// <summary>
/// Sign keys numbered implicitly: LastDate is 0 and SumDays is 1.
/// </summary>
public enum ED_Sign
{
	LastDate,
	SumDays
}
