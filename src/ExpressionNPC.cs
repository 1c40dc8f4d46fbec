/// <summary>
/// Six NPC expressions numbered implicitly, from Amazed at 0 through Whoop at 5.
/// </summary>
public enum ExpressionNPC
{
	Amazed,
	Anger,
	Loss,
	Satisfaction,
	Sleepy,
	Whoop
}
