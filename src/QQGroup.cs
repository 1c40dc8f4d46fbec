/// <summary>
/// Joins the game's QQ player group through the QQ client.
/// </summary>
public static class QQGroup
{
	const string GroupKey = "dance_club_players";

	public static void AddToQQGroup()
	{
		if (!QQClient.JoinGroup(GroupKey))
		{
			ToastManager.Show("未安装手机QQ或当前版本不支持");
		}
	}
}
