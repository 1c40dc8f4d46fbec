/*
 * Pointer event triggers numbered 0 to 4, with OnPointerEnter first.
 */
namespace uTools
{
	public enum Trigger
	{
		OnPointerEnter,
		OnPointerDown,
		OnPointerClick,
		OnPointerUp,
		OnPointerExit
	}
}
