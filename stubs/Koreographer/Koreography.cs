// Stand-in for Koreographer's song data (Koreography, tracks, events, the [EventID] attribute).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SonicBloom.Koreo
{
	/// <summary>
	/// Marks a string field that names a Koreography track.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EventIDAttribute : Attribute
	{
	}

	/// <summary>
	/// One event on a track, in samples of the song.
	/// </summary>
	[Serializable]
	public class KoreographyEvent
	{
		public int startSample;
		public int endSample;

		public int StartSample
		{
			get { return startSample; }
		}
	}

	/// <summary>
	/// The events of one event ID, sorted by start sample.
	/// </summary>
	public class KoreographyTrack : UnityEngine.Object
	{
		public string eventID;
		public List<KoreographyEvent> events = new List<KoreographyEvent>();

		public List<KoreographyEvent> GetAllEvents()
		{
			return events;
		}
	}

	/// <summary>
	/// A song clip with its event tracks and the sample time reached while it plays.
	/// </summary>
	public class Koreography : UnityEngine.Object
	{
		public int sampleRate = 44100;
		public AudioClip clip;
		public List<KoreographyTrack> tracks = new List<KoreographyTrack>();

		/// <summary>
		/// Playback time less the event delay, set by the player each frame.
		/// </summary>
		internal int latestSampleTime;

		public int SampleRate
		{
			get { return sampleRate; }
		}

		public AudioClip SourceClip
		{
			get { return clip; }
		}

		public KoreographyTrack GetTrackByID(string eventID)
		{
			return tracks.Find(t => t.eventID == eventID);
		}

		public int GetLatestSampleTime()
		{
			return latestSampleTime;
		}
	}
}
