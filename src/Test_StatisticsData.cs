/*
 * Editor test hook for statistics storage. KMEditor clears the data, writes 123 to AutoAtkSpeed,
 * reloads, and logs the resulting save string.
 */
using UnityEngine;
using ZenveRix;

public class Test_StatisticsData : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void KMDebug ()
	{
		Debug.Log (" ---------KMDebug add value----------", gameObject);
	}

	public void KMEditor ()
	{
		Debug.Log ("---"); 
		LocalString<StatisticsData, E_Statistic>.instance.ClearData ();
		LocalString<StatisticsData, E_Statistic>.instance.SetData (E_Statistic.AutoAtkSpeed, 123.ToString ());
		string totalStr = string.Empty;
		for (int i = 0; i < 1; i++) {
			totalStr += "23242中楞";
		}
		LocalString<StatisticsData, E_Statistic>.instance.LoadData ();
		Debug.Log (" ---------KMEditor get value----------" + LocalString<StatisticsData, E_Statistic>.instance.GetSaveString (), gameObject);
	}
}
