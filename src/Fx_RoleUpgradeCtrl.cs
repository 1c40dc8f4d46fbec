/*
 * Shows an upgrade effect each time RoleManager raises eventOnUpgrade while this object is active.
 * It reuses a deactivated effect from a static list before instantiating a new child from the
 * prefab. Effects return themselves to that list when disabled, and OnEnable turns off any effects
 * still tracked. Both lists are static, so all controllers share them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fx_RoleUpgradeCtrl : MonoBehaviour {
    public static void AddToGc(Fx_RoleUpgrade fx)
    {
        // The check stops an effect that is deactivated more than once from being queued twice.
        if (!gcList.Contains(fx))
        {
            gcList.Add(fx);
        }
    }
    private Fx_RoleUpgrade GetFx()
    {
        // Drops entries whose objects were destroyed, which Unity's overloaded == reports as null.
        gcList.RemoveAll(f => f == null);
        if (gcList.Count > 0)
        {
            Fx_RoleUpgrade fx = gcList[0];
            gcList.Remove(fx);
            return fx;
        }
        else
        {
            Fx_RoleUpgrade fx = KMTools.AddChild(gameObject, prbFx);
            fx.transform.rotation = prbFx.transform.rotation;
            return fx;
        }
    }
   

    [SerializeField]
    Fx_RoleUpgrade prbFx;
    private static List<Fx_RoleUpgrade> gcList = new List<Fx_RoleUpgrade>();
    private static List<Fx_RoleUpgrade> curList = new List<Fx_RoleUpgrade>();
    // Use this for initialization
    void Start () {
        RoleManager.eventOnUpgrade += OnUpgrade;
	}
    private void OnDestroy()
    {
        RoleManager.eventOnUpgrade -= OnUpgrade;
    }
    private void OnEnable()
    {
        curList.RemoveAll(f => f == null);
        // Deactivating each effect fires its OnDisable, which puts it back into gcList for reuse.
        while (curList.Count>0)
        {
            curList[0].gameObject.SetActive(false);
            curList.RemoveAt(0);
        }
    }
    void OnUpgrade()
    {
        {
            if (gameObject.activeSelf)
            {
                Fx_RoleUpgrade fx = GetFx();
                fx.gameObject.SetActive(true);
                curList.Add(fx);
            }
        }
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
