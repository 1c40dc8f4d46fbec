using System.Collections.Generic;
using UnityEngine;

namespace ZenveRix
{
	/// <summary>
	/// A named UI anchor (gold, gem, HeroPos, bossSlider, ...) that world objects fly to or line up
	/// with; it registers itself under its key in Awake.
	/// </summary>
	public class UIWorldPos : MonoBehaviour
	{
		static Dictionary<string, UIWorldPos> anchors = new Dictionary<string, UIWorldPos>();

		public string key;

		public Vector3 WorldPos
		{
			get { return transform.position; }
		}

		void Awake()
		{
			anchors[key] = this;
		}

		public static UIWorldPos Get(string key)
		{
			return anchors[key];
		}

		/// <summary>
		/// The anchor's position at the depth of t, for placing t's objects on it.
		/// </summary>
		public static Vector3 GetPos(string key, Transform t)
		{
			Vector3 pos = Get(key).WorldPos;
			pos.z = t.position.z;
			return pos;
		}
	}
}
