/*
 * Three impact strengths numbered Light 0, Midium 1 and Heavy 2.
 */
namespace TapticPlugin
{
	public enum ImpactFeedback
	{
		Light,
		Midium,
		Heavy
	}
}
