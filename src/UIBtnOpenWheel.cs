/*
 * Button handler that opens the wheel panel through its static instance, and does nothing when no
 * panel has registered itself yet.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveRix;

public class UIBtnOpenWheel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
    public void BtnOpen()
    {
        if (UIWheelPanel.instance)
        {
            UIWheelPanel.instance.OpenPanel();
        }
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
