/*
 * Sixteen variable type choices numbered implicitly, with Any at 0 and Enum at 15.
 */
namespace HutongGames.PlayMaker.Ecosystem.Utils
{
	public enum VariableSelectionChoice
	{
		Any,
		Float,
		Int,
		Bool,
		GameObject,
		String,
		Vector2,
		Vector3,
		Color,
		Rect,
		Material,
		Texture,
		Quaternion,
		Object,
		Array,
		Enum
	}
}
