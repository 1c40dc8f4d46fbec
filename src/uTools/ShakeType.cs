/*
 * Shake targets numbered implicitly: position 0, scale 1 and rotation 2.
 */
namespace uTools
{
	public enum ShakeType
	{
		ePosition,
		eScale,
		eRotation
	}
}
