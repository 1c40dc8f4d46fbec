/// <summary>
/// Timing reward keys curId, curTime and isFinished, numbered 0 to 2.
/// </summary>
public enum ED_TimingReward
{
	curId,
	curTime,
	isFinished
}
