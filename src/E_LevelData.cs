/// <summary>
/// Level data keys numbered implicitly from CurLevel at 0 to IsFirstReachToLevel at 6.
/// </summary>
public enum E_LevelData
{
	CurLevel,
	LevelStage,
	IsFailed,
	CurFlowIndex,
	LastFlowLevel,
	SubStage,
	IsFirstReachToLevel
}
