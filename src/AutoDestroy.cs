using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float time = 2;

	// Use this for initialization
	void Start () {
        // The delay is read only once in Start, so changing time afterwards does not move the
        // destruction.
        Destroy(gameObject, time);
	}
	
	// Update is called once per frame
	void Update () {
	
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
