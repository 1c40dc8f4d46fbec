/*
 * Event target choices numbered implicitly, from Owner at 0 through FsmComponent at 3.
 */
namespace HutongGames.PlayMaker.Ecosystem.Utils
{
	public enum ProxyEventTarget
	{
		Owner,
		GameObject,
		BroadCastAll,
		FsmComponent
	}
}
