using UnityEngine;

/// <summary>
/// Fog just toggles its object on and off.
/// </summary>
public class WeatherFog : WeatherItem
{
	#region implemented abstract members of WeatherItem

	public override void Hide ()
	{
		gameObject.SetActive (false);
	}

	public override void Show ()
	{
		gameObject.SetActive (true);
	}

	#endregion






	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
