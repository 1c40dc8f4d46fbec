/*
 * Owner choices where Owner is 0, the default, and SpecifyGameObject is 1.
 */
namespace HutongGames.PlayMaker.Ecosystem.Utils
{
	public enum OwnerSelectionOptions
	{
		Owner,
		SpecifyGameObject
	}
}
