// Stand-in for PlayMaker's state machine component: states are recorded, no state actions run.
// A scene's graph that ends by calling a method is given as finishMessage, sent duration seconds after the FSM is enabled.
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	/// <summary>The last state asked for with SetState.</summary>
	public string stateName { get; private set; }
	public string finishMessage;
	public float duration;
	float elapsed;

	public void SetState(string stateName)
	{
		Debug.Log("PlayMaker stand-in: " + name + " to state " + stateName);
		this.stateName = stateName;
	}

	void Update()
	{
		if (string.IsNullOrEmpty(finishMessage))
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			elapsed = 0;
			enabled = false;
			SendMessage(finishMessage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
