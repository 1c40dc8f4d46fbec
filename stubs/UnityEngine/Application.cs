// Stand-in for UnityEngine.Application: a player build (not the editor) with a configurable data folder.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Application settings and quitting.</summary>
	public static class Application
	{
		/// <summary>GAME_DATA_PATH, or PersistentData beside the build output; the folder exists, as on a device.</summary>
		public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string p && p != "" ? p : Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit() => EngineHost.Quit();
	}
}
