/*
 * Abstract base for weather effects. WeatherCtrl holds them by this type and switches them with
 * Show and Hide.
 */
using UnityEngine;

public abstract class WeatherItem : MonoBehaviour
{


	public abstract void Show ();
	public abstract void Hide ();




	// Use this for initialization
	void Start ()
	{
	
	}

	#region KMEditor
	public void KMDebug (){
		Debug.Log (" ---------KMDebug----------", gameObject);
	}
	public void KMEditor (){
		Debug.Log (" ---------KMEditor----------", gameObject);
	}

	#endregion
}
