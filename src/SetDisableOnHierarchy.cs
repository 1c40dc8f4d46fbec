/*
 * When disabled while still active itself, such as when a parent is deactivated, it schedules
 * DeactivateSelf through Invoke to turn its own active flag off.
 */
using UnityEngine;

public class SetDisableOnHierarchy : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnDisable() {
        // activeSelf still true means the disable came from the hierarchy.
        if (gameObject.activeSelf)
        {
            Invoke("DeactivateSelf", 0f);
        }
    }

    private void DeactivateSelf()
    {
        gameObject.SetActive(false);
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
