using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path through points (offsets from this transform) that is flown in pathTime seconds.
/// </summary>
public class WayController : MonoBehaviour
{
	public List<Vector3> points = new List<Vector3>();
	public float pathTime = 3;

	/// <summary>
	/// The world position at t of the way (0 the first point, 1 the last), even in distance.
	/// </summary>
	public Vector3 GetPos(float t)
	{
		float length = 0;
		for (int i = 1; i < points.Count; i++)
		{
			length += Vector3.Distance(points[i - 1], points[i]);
		}
		float left = Mathf.Clamp01(t) * length;
		for (int i = 1; i < points.Count; i++)
		{
			float d = Vector3.Distance(points[i - 1], points[i]);
			if (d > 0 && left <= d)
			{
				return transform.position + Vector3.Lerp(points[i - 1], points[i], left / d);
			}
			left -= d;
		}
		return transform.position + points[points.Count - 1];
	}
}
