/// <summary>
/// Five main expressions numbered implicitly, from Anger at 0 through Sleep at 4.
/// </summary>
public enum ExpressionMain
{
	Anger,
	Happy,
	Loss,
	Sad,
	Sleep
}
