/*
 * Routes static Show calls to the scene's single Toast through the instance set in Awake, and logs
 * the text instead when no instance exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ToastManager : MonoBehaviour
{

	private static ToastManager
		instance;
	public static ToastManager
		Instance {
		get {
			return instance;
		}
	}

	[SerializeField]
	private Toast
		toast;
	private void Awake ()
	{
		instance = this;
	}

	private Toast ShowToast (string str)
	{
		toast.SetText (str);
		return toast;
	}
		

	public static void Show (string str)
	{
		if (ToastManager.Instance) {
			Instance.ShowToast (str);
		} else {
			Debug.Log (str);
		}

	}




}
