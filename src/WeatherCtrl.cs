/*
 * Rolls random weather effects on a tick counter driven by TimeManager, but only once the dance
 * tutorial is finished. It shows one WeatherItem at a time and hides it after a random number of
 * ticks. The whole weather parent is hidden during dancer battle flows, and all tick counts and
 * odds come from GlobalParms.
 */
using ZenveRix;
using UnityEngine;
using System.Collections;



public class WeatherCtrl : MonoBehaviour
{

	[SerializeField]
	private GameObject parent;
	[SerializeField]
	private WeatherItem goRain;//下雨
	[SerializeField]
	private WeatherItem goRainStorm;//暴风雨
	[SerializeField]
	private WeatherItem goFog;//雾霾
	[SerializeField,DisableEdit]
	private WeatherItem curFx;
	[SerializeField,DisableEdit]
	private float timeParam;
	[SerializeField,DisableEdit]
	private float hideTimeParem;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);
        BattleFlow.eventOnFlowEnter +=OnFlowEnter;
		timeParam = GlobalParms.GetFloat ("weather_time");
        TimeManager.eventOnTimming += OnTimeCount;
		if(ZenveRix.LocalInt<GuideData,ED_Guide>.instance.IsFinishDance())
		{
			Check ();
		}
    }

		private void OnDestroy ()
		{
        BattleFlow.eventOnFlowEnter -= OnFlowEnter;
        TimeManager.eventOnTimming -= OnTimeCount;
        }
    void OnFlowEnter(BattleFlowType tp)
    {
        if (BattleFlow.IsDancerFlow())
        {
            parent.SetActive(false);
        }
        else
        {
            parent.SetActive(true);
        }
    }

		private void OnTimeCount (float time)
	    {
		if (!LocalInt<GuideData, ED_Guide>.instance.IsFinishDance ()) {
			return;
		}
        // Counts down by one per tick, regardless of the time passed in. A new roll happens when
        // it drops below zero, and the counter then reloads from weather_time.
        timeParam--;
        if (timeParam < 0)
        {
            Check();
            timeParam = GlobalParms.GetFloat("weather_time");
		}

		if (curFx) {
			hideTimeParem--;
			if (hideTimeParem <= 0) {
				curFx.Hide ();
				curFx = null;
			}
		}
		}
    [ContextMenu("走随机数")]
    void Check()
    {
			// The weights are fog, rain and storm in that order, matching cases 0 to 2. Case 3
			// leaves no effect selected.
			int odd = KMTools.Odds (new float[] { GlobalParms.GetFloat ("weather_fog"), GlobalParms.GetFloat ("weather_rain"), GlobalParms.GetFloat ("weather_rainStorm") });
			if (preIndex != odd) {
				if (curFx) {
					curFx.Hide ();
				}

				switch (odd) {
				case 0:
					curFx = goFog;
					break;
				case 1:
					curFx = goRain;
					break;
				case 2:
					curFx = goRainStorm;
					break;
				case 3:
					curFx = null;
					break;
				}
				if (curFx) {
					curFx.Show ();
					// Lifetime in ticks, counted down in OnTimeCount until the effect is hidden.
					hideTimeParem = UnityEngine.Random.Range (GlobalParms.GetFloat ("weather_hideMinTime"), GlobalParms.GetFloat ("weather_hideMaxTime"));
				}
			}
    }

    int preIndex = -1;
	#region KMEditor
	public void KMDebug (){
		Debug.Log (" ---------KMDebug----------", gameObject);
		// The debug hook also forces a roll.
		Check ();
	}
	public void KMEditor (){
		Debug.Log (" ---------KMEditor----------", gameObject);
	}
		

	#endregion
}
