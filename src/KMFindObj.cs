/*
 * Keeps a static registry from a configured name to a component, so other code can find a scene
 * object by that string. Each component registers itself in Awake, can then deactivate its
 * GameObject, and unregisters in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class KMFindObj: MonoBehaviour {
    public static Dictionary<string, KMFindObj> list = new Dictionary<string, KMFindObj>();  
    [SerializeField]
    private string findName;
    [SerializeField]
    private bool deactiveOnAwake;
   
	
	 
    void Awake ()
    {
        // The first object to claim a name keeps it, and a later duplicate is never added.
        if (!string.IsNullOrEmpty(findName) && !list.ContainsKey(findName))
            list.Add(findName, this);
        // Registration happens before deactivation, so hidden objects stay findable.
        if (deactiveOnAwake)
        {
            gameObject.SetActive(false);
        }
    }
    void OnDestroy()
    {
        // The identity check stops a duplicate that was never registered from removing the owner's
        // entry.
        if (!string.IsNullOrEmpty(findName) && list.ContainsKey(findName) && list[findName] == this)
            list.Remove(findName);
    }
    public static GameObject GetObj(string name)
    {
        KMFindObj kmf = Get(name);
        if (kmf == null) return null;
        return kmf.gameObject;
    }
    public static KMFindObj Get(string name)
    {
        if (list.ContainsKey(name))
            return list[name];
        return null;
    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
      
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
