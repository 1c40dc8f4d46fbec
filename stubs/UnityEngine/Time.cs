// Stand-in for UnityEngine.Time: simulated time, a fixed step of 1/30 s a frame.
namespace UnityEngine
{
	/// <summary>Game time; advanced only by EngineHost.Frame (real time also by EngineHost.Background).</summary>
	public static class Time
	{
		internal static double timeD, unscaledD, backgroundD;
		static float scale = 1f;

		public static float deltaTime { get; private set; } = EngineHost.Step;
		public static float unscaledDeltaTime { get; private set; } = EngineHost.Step;
		public static float time => (float)timeD;
		public static float unscaledTime => (float)unscaledD;
		public static float realtimeSinceStartup => (float)(unscaledD + backgroundD);
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = EngineHost.Step;
			deltaTime = EngineHost.Step * scale;
			timeD += deltaTime;
			unscaledD += EngineHost.Step;
		}

		internal static void Reset()
		{
			timeD = unscaledD = backgroundD = 0;
			frameCount = 0;
			scale = 1f;
			deltaTime = unscaledDeltaTime = EngineHost.Step;
		}
	}
}
