// Stand-in for the Android Native Audio plugin (pooled sound effects): hands out ids and logs, plays nothing.
using System;
using UnityEngine;

namespace Assets.Plugins.Android.ShikiShiki
{
	public static class AndroidNativeAudio
	{
		static int lastId;

		public static void makePool(int maxStreams)
		{
			Debug.Log("Native audio stand-in: pool of " + maxStreams);
		}

		/// <summary>Returns a new file id, also passed to onLoaded when given.</summary>
		public static int load(string audioFile, bool usePersistentDataPath, Action<int> onLoaded)
		{
			int fileId = ++lastId;
			Debug.Log("Native audio stand-in: load " + audioFile + " as " + fileId);
			if (onLoaded != null)
			{
				onLoaded(fileId);
			}
			return fileId;
		}

		/// <summary>Returns a new stream id.</summary>
		public static int play(int fileId, float leftVolume, float rightVolume, int priority, int loop, float rate)
		{
			Debug.Log("Native audio stand-in: play " + fileId);
			return ++lastId;
		}

		public static void setVolume(int id, float leftVolume, float rightVolume)
		{
			Debug.Log("Native audio stand-in: volume of " + id + " " + leftVolume + "/" + rightVolume);
		}

		public static void unload(int id)
		{
			Debug.Log("Native audio stand-in: unload " + id);
		}

		public static void releasePool()
		{
			Debug.Log("Native audio stand-in: pool released");
		}
	}
}

namespace Assets.Plugins.Android.NorraVel
{
	/// <summary>Keeps the namespace in existence; NoLatencyAudioTrack is in the global namespace.</summary>
	internal static class NamespaceMarker { }
}
