/*
 * Exposes two methods that write a marker line to the Unity log with this object as context; its
 * other methods have empty bodies.
 */
using UnityEngine;
using ZenveRix;
using UnityEngine.UI;

public class UIMissionNew : MonoBehaviour
{
	
	[SerializeField]
	private Image img;

	void Start ()
	{
	}


	void OnValueChange(E_MissionData tp,int value)
	{
		
	}

	void Update ()
	{
	}

	public void KMDebug ()
	{
		Debug.Log (" ---------KMDebug----------", gameObject);
	}


	public void KMEditor ()
	{
		Debug.Log (" ---------KMEditor----------", gameObject);
	}
}
