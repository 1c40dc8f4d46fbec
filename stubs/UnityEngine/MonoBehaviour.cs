// Stand-in for UnityEngine.MonoBehaviour: game scripts, coroutines and delayed calls by name.
using System.Collections;

namespace UnityEngine
{
	/// <summary>Base of game scripts; messages (Awake, Start, Update...) are found by reflection.</summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, routine);
		public void StopAllCoroutines() => EngineHost.StopCoroutines(this, null);

		/// <summary>Calls the named method (any visibility) after time seconds of game time.</summary>
		public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => EngineHost.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
