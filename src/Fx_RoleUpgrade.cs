/*
 * An upgrade effect instance that puts itself back into Fx_RoleUpgradeCtrl's shared reuse list
 * whenever it is deactivated, so the next upgrade can show it again.
 */
using UnityEngine;
using UnityEngine.Events;

public class Fx_RoleUpgrade : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}

    private void OnDisable()
    {
        Fx_RoleUpgradeCtrl.AddToGc(this);
    }
    #region -KM Api-
    #region -方法开放-
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
    #endregion -方法开放-
    #endregion
}
