// Stand-in for UnityEngine.Input: no touches; the mouse button goes down with EngineHost.Tap or Hold.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>A finger on the screen (never produced: touchCount is 0).</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float pressure { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input state of the current frame.</summary>
	public static class Input
	{
		internal static bool tapNow;

		public static bool GetMouseButtonDown(int button) => button == 0 && tapNow;
		public static Vector3 mousePosition => Vector3.zero;
		public static bool anyKeyDown => tapNow;
		public static bool GetKey(KeyCode key) => false;
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => default;
		public static bool touchPressureSupported => false;
	}
}
