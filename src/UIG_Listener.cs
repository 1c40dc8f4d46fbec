/*
 * Registers each listener under its inspector name in a static dictionary on Awake, so guide code
 * can find its target by name. It unregisters the listener when it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIG_Listener : MonoBehaviour
{
    public static Dictionary<string, UIG_Listener> list = new Dictionary<string, UIG_Listener>();

    [SerializeField]
    string listenerName;

    public UIG_Mono target;

    void Awake()
    {
        // Dictionary.Add throws if a live listener already uses this name or the name is null.
        list.Add(listenerName, this);
    }

    void OnDestroy()
    {
        // Removes the entry only while it still refers to this instance.
        if (list.ContainsKey(listenerName) && list[listenerName] == this)
            list.Remove(listenerName);
    }

    // Use this for initialization
    void Start()
    {

    }

    public static UIG_Listener Get(string name)
    {
        // Returns null for an unknown name, so callers must check the result.
        if (list.ContainsKey(name))
        {
            return list[name];
        }

        return null;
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
