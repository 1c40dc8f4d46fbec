// Part of the headless Unity engine stand-in: UnityEvent with working listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Holds the listeners of an event; they run in the order they were added.</summary>
	public abstract class UnityEventBase
	{
		internal readonly List<System.Delegate> listeners = new List<System.Delegate>();

		public void RemoveAllListeners() { listeners.Clear(); }

		/// <summary>Snapshot, so a listener may add or remove listeners while the event runs.</summary>
		internal System.Delegate[] Snapshot() { return listeners.ToArray(); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke()
		{
			foreach (System.Delegate d in Snapshot()) ((UnityAction)d)();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0)
		{
			foreach (System.Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
		}
	}
}
