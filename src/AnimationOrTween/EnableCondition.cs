/*
 * Enable conditions where DoNothing is 0, EnableThenPlay 1 and IgnoreDisabledState 2.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState
	}
}
