/// <summary>
/// Stage display contract: show, refresh and hide per EnemyBase, plus boss timing and end result.
/// </summary>
public interface IStageInfo
{
	void Hide();

	void Show(EnemyBase fb);

	void Refresh(EnemyBase fb);

	void RefreshBossTime(float time, float max);

	void ShowEnd(bool isWin);
}
