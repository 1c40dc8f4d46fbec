/*
 * Hands a tap-effect instance back to the controller's reuse pool each time the instance is
 * disabled.
 */
using UnityEngine;

public class FX_TapEffect : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
    {
	
	}

    void OnEnable()
    {
     
    }

    void OnDisable()
    {
        // Any disable adds it, including one caused by deactivating a parent.
        FX_TapEffectCtrl.AddToGc(this);
    }

    /**************/
    // 标准菜单 //
    /********/
    #region KMDebug
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    #endregion

    #region KMEditor
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion

}
