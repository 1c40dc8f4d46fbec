using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame timers: AddTimeCount calls onTick(cur, max) every frame until cur reaches max; the last
/// call has cur == max.
/// </summary>
public static class KMTime
{
	class Counter
	{
		public float cur;
		public float max;
		public Action<float, float> onTick;
	}

	/// <summary>Hidden object that advances the counters; made on first use, kept across scenes.</summary>
	class Runner : MonoBehaviour
	{
		public List<Counter> counters = new List<Counter>();

		void Update()
		{
			foreach (Counter c in counters.ToArray())
			{
				c.cur = Mathf.Min(c.cur + Time.deltaTime, c.max);
				if (c.cur >= c.max)
				{
					counters.Remove(c);
				}
				c.onTick(c.cur, c.max);
			}
		}
	}

	static Runner runner;

	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}

	public static void AddTimeCount(float seconds, Action<float, float> onTick)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("KMTime");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		runner.counters.Add(new Counter { max = seconds, onTick = onTick });
	}
}
