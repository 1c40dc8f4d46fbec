/*
 * FSM target choices numbered Owner 0, GameObject 1 and FsmComponent 2.
 */
namespace HutongGames.PlayMaker.Ecosystem.Utils
{
	public enum ProxyFsmTarget
	{
		Owner,
		GameObject,
		FsmComponent
	}
}
