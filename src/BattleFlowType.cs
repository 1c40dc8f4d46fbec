/// <summary>
/// Battle flow kinds: NormalStage 0, NormalRepeatStage 1, BossInTime 10, then DancerBattle 12 to
/// DancerHandBook 14.
/// </summary>
public enum BattleFlowType
{
	NormalStage,
	NormalRepeatStage,
	BossInTime = 10,
	DancerBattle = 12,
	DancerTrain,
	DancerHandBook
}
