/*
 * Mirrors a floor character at random intervals. Each timing event counts down by one, and when
 * the count drops below zero the X scale is negated and a new interval is drawn between the
 * npcTurnMinTime and npcTurnMaxTime settings.
 */
using UnityEngine;

public class FloorRoleTurn : MonoBehaviour 
{

	[SerializeField]
	[ZenveRix.DisableEdit]
	private float timeParam = 0;
	void Start () 
	{
		ResetTime ();
		TimeManager.eventOnTimming += TimeCount;
	}

	void OnDestroy()
	{
		TimeManager.eventOnTimming -= TimeCount;
	}

	void ResetTime()
	{
		timeParam = Random.Range (GlobalParms.GetFloat ("npcTurnMinTime"), GlobalParms.GetFloat ("npcTurnMaxTime"));
	}

	void TimeCount(float s)
	{
		if (!gameObject.activeSelf) {
			return;
		}
		timeParam -= 1f;
		if (timeParam < 0f) {
			ResetTime ();
			Vector3 sc = transform.localScale;
			sc.x = -sc.x;
			transform.localScale = sc;
		}
	}

	void Update () 
	{
	
	}
}
