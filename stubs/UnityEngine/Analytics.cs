// Part of the headless Unity engine stand-in: Unity Analytics custom events, written to the log only.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }

		/// <summary>Logs the event and its data; nothing is sent.</summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = "";
			if (eventData != null) foreach (KeyValuePair<string, object> kv in eventData) data += " " + kv.Key + "=" + kv.Value;
			Debug.Log("Analytics event: " + customEventName + data);
			return AnalyticsResult.Ok;
		}
	}
}
