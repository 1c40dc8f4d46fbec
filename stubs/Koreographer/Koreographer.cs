// Stand-in for Koreographer's event hub: loaded Koreographies, event registrations, event delay.
using System.Collections.Generic;
using UnityEngine;

namespace SonicBloom.Koreo
{
	public delegate void KoreographyEventCallback(KoreographyEvent koreoEvent);

	/// <summary>
	/// Created in the scene on first use, so it goes with the scene as a placed Koreographer would.
	/// </summary>
	public class Koreographer : MonoBehaviour
	{
		static Koreographer sInstance;

		public static Koreographer Instance
		{
			get
			{
				if (sInstance == null)
				{
					sInstance = new GameObject("Koreographer").AddComponent<Koreographer>();
				}
				return sInstance;
			}
		}

		/// <summary>
		/// Events fire this many seconds after the playback time reaches them.
		/// </summary>
		public float EventDelayInSeconds { get; set; }

		List<Koreography> loaded = new List<Koreography>();
		Dictionary<string, List<KoreographyEventCallback>> callbacks = new Dictionary<string, List<KoreographyEventCallback>>();

		public void LoadKoreography(Koreography koreo)
		{
			if (!loaded.Contains(koreo))
			{
				loaded.Add(koreo);
			}
		}

		public void RegisterForEvents(string eventID, KoreographyEventCallback callback)
		{
			List<KoreographyEventCallback> list;
			if (!callbacks.TryGetValue(eventID, out list))
			{
				list = new List<KoreographyEventCallback>();
				callbacks.Add(eventID, list);
			}
			list.Add(callback);
		}

		/// <summary>
		/// Sends every event of a loaded Koreography that starts in [fromSample, toSample) to the callbacks of its track.
		/// </summary>
		internal void ProcessKoreography(Koreography koreo, int fromSample, int toSample)
		{
			if (!loaded.Contains(koreo))
			{
				return;
			}
			foreach (KoreographyTrack track in koreo.tracks)
			{
				List<KoreographyEventCallback> list;
				if (!callbacks.TryGetValue(track.eventID, out list))
				{
					continue;
				}
				foreach (KoreographyEvent evt in track.events)
				{
					if (evt.startSample >= fromSample && evt.startSample < toSample)
					{
						foreach (KoreographyEventCallback cb in list.ToArray())
						{
							cb(evt);
						}
					}
				}
			}
		}
	}
}
