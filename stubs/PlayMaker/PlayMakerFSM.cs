// Stand-in for PlayMaker's state machine component: states are recorded, no state actions run.
// A scene's graph (or animation) that ends by calling a method is given as finishMessage, sent to finishTarget
// (the FSM's own object when unset) with finishArgument, duration seconds after the FSM or its object is enabled.
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	/// <summary>The last state asked for with SetState.</summary>
	public string stateName { get; private set; }
	public string finishMessage;
	public float duration;
	/// <summary>The object whose components get finishMessage; the FSM's own when unset.</summary>
	public GameObject finishTarget { get; set; }
	/// <summary>The value finishMessage passes to a method that takes one.</summary>
	public object finishArgument;
	/// <summary>Counts unscaled time, as a graph that goes on while the game is paused.</summary>
	public bool realTime;
	float elapsed;
	bool finished;

	public void SetState(string stateName)
	{
		Debug.Log("PlayMaker stand-in: " + name + " to state " + stateName);
		this.stateName = stateName;
	}

	void OnEnable()
	{
		elapsed = 0;
		finished = false;
	}

	void Update()
	{
		if (string.IsNullOrEmpty(finishMessage) || finished)
		{
			return;
		}
		elapsed += realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed >= duration)
		{
			finished = true;
			(finishTarget ? finishTarget : gameObject).SendMessage(finishMessage, finishArgument, SendMessageOptions.DontRequireReceiver);
		}
	}
}
