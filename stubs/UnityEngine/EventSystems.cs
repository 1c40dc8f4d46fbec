// Part of the headless Unity engine stand-in: pointer event data and the event system (no raycasting).
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	/// <summary>What a pointer event carries; filled by whoever raises the event.</summary>
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public GameObject pointerEnter { get; set; }
		public Camera pressEventCamera { get; set; }
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public enum EventTriggerType { PointerDown, PointerUp, PointerClick }

	/// <summary>Scene-wired pointer callbacks; a press on the screen raises down, its release up and click, on every active trigger.</summary>
	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
		public System.Collections.Generic.List<Entry> triggers = new System.Collections.Generic.List<Entry>();

		internal static void Press(bool down, bool release)
		{
			var types = new System.Collections.Generic.List<EventTriggerType>();
			if (down) types.Add(EventTriggerType.PointerDown);
			if (release) types.AddRange(new[] { EventTriggerType.PointerUp, EventTriggerType.PointerClick });
			foreach (EventTriggerType type in types)
				foreach (EventTrigger t in EngineHost.FindObjects(typeof(EventTrigger)))
					if (t.isActiveAndEnabled)
						foreach (Entry e in t.triggers)
							if (e.eventID == type) e.callback.Invoke(new PointerEventData(EventSystem.current) { pointerEnter = t.gameObject });
		}
	}

	public class EventSystem : MonoBehaviour
	{
		static EventSystem s_Current;

		/// <summary>The live event system; one is made when the scene has none.</summary>
		public static EventSystem current
		{
			get
			{
				if (s_Current == null) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_Current;
			}
			set { s_Current = value; }
		}

		public GameObject currentSelectedGameObject { get; set; }

		void OnEnable() { s_Current = this; }
	}
}
