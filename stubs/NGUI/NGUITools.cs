// Stand-in for NGUI's NGUITools helpers.
using UnityEngine;

/// <summary>
/// The two NGUITools helpers the game uses.
/// </summary>
public static class NGUITools
{
	/// <summary>
	/// The first T on the object or one of its parents, or null.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}
}
