/*
 * Disable conditions with DisableAfterReverse at -1, DoNotDisable 0 and DisableAfterForward 1.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward
	}
}
