/*
 * Publishes its own Transform through the static Trans, so DropCtrl.Draw can parent drop icons
 * under it when asked for the high parent. Trans stays null until this component's Awake has run.
 */
using ZenveRix;
using UnityEngine;

public class DropCtrl_HighParent : MonoBehaviour {
    private static Transform trans;

    public static Transform Trans
    {
        get
        {
            return DropCtrl_HighParent.trans;
        }
    }

    // Use this for initialization
    void Awake () {
        trans = transform;
    }
    void Start ()
    {
        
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
