/*
 * Raises eventOnActive with true when the object is enabled and false when it is disabled, letting
 * guide code react as a target appears or disappears.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIG_Mono : MonoBehaviour
{
    public delegate void DelOnActive(bool act);
    public DelOnActive eventOnActive;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Handlers added while the object is already enabled get no first call; they see only
        // later changes.
        if (eventOnActive != null)
        {
            eventOnActive(true);
        }
    }
    void OnDisable()
    {
        if (eventOnActive != null)
        {
            eventOnActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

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
