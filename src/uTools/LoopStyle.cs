/*
 * Loop styles numbered implicitly: Once 0, Loop 1 and PingPong 2.
 */
namespace uTools
{
	public enum LoopStyle
	{
		Once,
		Loop,
		PingPong
	}
}
