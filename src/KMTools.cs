using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// General helpers: child creation, weighted random picks and small conversions.
/// </summary>
public static class KMTools
{
	/// <summary>
	/// Clones prefab under parent. resetTrans puts it at local zero with scale one; otherwise
	/// worldStays keeps the clone's world placement instead of its local one.
	/// </summary>
	public static T AddChild<T>(this GameObject parent, T prefab, bool resetTrans = true, bool worldStays = false) where T : Component
	{
		T t = UnityEngine.Object.Instantiate(prefab);
		Place(parent, t.transform, resetTrans, worldStays);
		return t;
	}

	/// <summary>
	/// Clones prefab under parent, or adds an empty child when prefab is null.
	/// </summary>
	public static GameObject AddGameObj(this GameObject parent, GameObject prefab = null, bool resetTrans = true, bool worldStays = false)
	{
		GameObject go = prefab == null ? new GameObject("GameObject") : UnityEngine.Object.Instantiate(prefab);
		Place(parent, go.transform, resetTrans, worldStays);
		return go;
	}

	static void Place(GameObject parent, Transform t, bool resetTrans, bool worldStays)
	{
		t.SetParent(parent.transform, worldStays);
		if (resetTrans)
		{
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
		}
	}

	public static void AddRange<T>(List<T> target, IEnumerable<T> source)
	{
		target.AddRange(source);
	}

	/// <summary>
	/// Index picked at random with the given chances in percent; the share left up to 100 is one
	/// more index (odds.Length). Chances summing past 100 are weights over their sum.
	/// </summary>
	public static int Odds(params float[] odds)
	{
		float sum = 0;
		for (int i = 0; i < odds.Length; i++)
		{
			sum += odds[i];
		}
		float r = UnityEngine.Random.Range(0f, Math.Max(100f, sum));
		for (int i = 0; i < odds.Length; i++)
		{
			r -= odds[i];
			if (r < 0)
			{
				return i;
			}
		}
		return sum >= 100f ? odds.Length - 1 : odds.Length;
	}

	public static int Odds(List<float> odds)
	{
		return Odds(odds.ToArray());
	}

	/// <summary>
	/// True with the given chance in percent (50 = half the time).
	/// </summary>
	public static bool OddsByFloat(float percent)
	{
		return UnityEngine.Random.Range(0f, 100f) < percent;
	}

	/// <summary>
	/// Splits total into parts random counts that add up to total; each part gets at least one
	/// while the total lasts.
	/// </summary>
	public static void SubsectionInt(ref List<int> result, int total, int parts)
	{
		result = new List<int>();
		for (int i = 0; i < parts; i++)
		{
			result.Add(i < total ? 1 : 0);
		}
		for (int left = total - parts; left > 0; left--)
		{
			result[UnityEngine.Random.Range(0, parts)]++;
		}
	}

	public static float RoundToDecimal(float value, int digits)
	{
		return (float)Math.Round(value, digits);
	}

	public static E StringToEnum<E>(string value) where E : struct, Enum
	{
		return Enum.Parse<E>(value);
	}

	/// <summary>
	/// The first T on go or one of its parents, or null.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null)
			{
				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// Int of a table or save text; "1.5" is cut to 1, empty or unreadable text gives 0.
	/// </summary>
	internal static int ToInt(string s)
	{
		int i;
		return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : (int)ToFloat(s);
	}

	internal static float ToFloat(string s)
	{
		float f;
		float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
		return f;
	}
}
