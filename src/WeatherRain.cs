/*
 * Rain effect that, on Show, slides in from toPos to startPos by time/sum through a KMTime count
 * of 4. It then switches on its child effects one at a time in random order. On Hide it slides
 * back out and deactivates itself and all children.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeatherRain : WeatherItem
{

	private Transform trans;
	[SerializeField]
	private Vector3 startPos;
	[SerializeField]
	private Vector3 toPos=new Vector3 (0, 50, 0);
	[SerializeField]
	private List<GameObject>  gosFx=new List<GameObject> ();

	void Start ()
	{
		trans = transform;
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public override void Show(){
		gameObject.SetActive (true);

		KMTime.AddTimeCount (4f, Enter);

		Invoke ("ShowChild",GlobalParms.GetFloat("weather_rainDisTime"));
	}
	/// <summary>
	/// Each call enables one random inactive child and reschedules itself after weather_rainDisTime
	/// while inactive children remain.
	/// </summary>
	void ShowChild(){
		if (gosFx.Count == 0) {
			return;
		}


		List<GameObject> closeChilds = new List<GameObject> ();
		for (int i = 0; i < gosFx.Count; i++) {
			GameObject g = gosFx [i];
			if (!g.activeSelf) {
				closeChilds.Add (g);
			}
		}
		if (closeChilds.Count > 0) {
			GameObject g1 = closeChilds [UnityEngine.Random.Range(0,closeChilds.Count)];
			closeChilds.Remove (g1);
			g1.SetActive (true);

			if (closeChilds.Count > 0) {
				Invoke ("ShowChild",GlobalParms.GetFloat("weather_rainDisTime"));
			}
		}
	}

	public override void Hide(){
		KMTime.AddTimeCount (4f, Exit);
	}
	private void Exit(float time,float sum){
		if (trans == null) {
			return;
		}
		transform.localPosition=Vector3.Lerp (startPos,toPos,time/sum);
		// Deactivation happens only on the call where the elapsed time equals the total.
		if (time == sum) {
			gameObject.SetActive (false);
			for (int i = 0; i < gosFx.Count; i++) {
				gosFx [i].SetActive (false);
			}

		}
	}
	private void Enter(float time,float sum){
		if (trans) {
			transform.localPosition = Vector3.Lerp (toPos, startPos, time / sum);
		}
	}
}
