/*
 * Logs a marker line, with this object as context, from either of its two methods.
 */
using UnityEngine;
using ZenveRix;

public class UIMissionStar : MonoBehaviour
{
	public void KMDebug ()
	{
		Debug.Log (" ---------KMDebug----------", gameObject);
	}


	public void KMEditor ()
	{
		Debug.Log (" ---------KMEditor----------", gameObject);
	}
}
