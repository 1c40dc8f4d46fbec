// Stand-in for the iOS Taptic plugin: no vibration, requests are logged.
using System;
using UnityEngine;

namespace TapticPlugin
{
	/// <summary>
	/// The feedback enums are in src (TapticPlugin.ImpactFeedback / NotificationFeedback), which this project
	/// cannot see, so the members take any enum value.
	/// </summary>
	public static class TapticManager
	{
		public static void Impact(Enum feedback)
		{
			Debug.Log("Taptic stand-in: impact " + feedback);
		}

		public static void Notification(Enum feedback)
		{
			Debug.Log("Taptic stand-in: notification " + feedback);
		}
	}
}
