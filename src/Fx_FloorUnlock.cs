/*
 * Passes the unlock effect to FloorViewCtrl.AddUnlockFxToGc each time its object is disabled; the
 * other members only log a marker.
 */
using UnityEngine;

public class Fx_FloorUnlock : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    void OnDisable()
    {
        FloorViewCtrl.AddUnlockFxToGc(this);
    }


    #region ZenveRix

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------",this.gameObject);
    }

    #endregion
}
