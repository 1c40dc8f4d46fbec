/*
 * Orbits this object around a target's position about its own forward axis, advancing only when
 * UpdateEvent is called, and resets to a fixed local position each time it is enabled.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Vector3 enableLocalPos;
    [SerializeField]
    private float angelSpeed;

	// Use this for initialization
	void Start ()
    {
	
	}

    void OnEnable()
    {
        transform.localPosition = enableLocalPos;
    }

    public void UpdateEvent ()
    {
        if (target) {
            // angelSpeed is in degrees per second, scaled by Time.deltaTime.
            transform.RotateAround(target.position, transform.forward, angelSpeed * Time.deltaTime);
        }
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
