/*
 * A QTE target that hides by deactivating itself. On Reset it reactivates and shows exactly one
 * randomly chosen variant from gosCase.
 */
using UnityEngine;

/// <summary>
/// QTE实体
/// </summary>
public class QTEObject : MonoBehaviour {

    [SerializeField] private GameObject[] gosCase;

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start () {
        
	}	

    // Update is called once per frame
    void Update () {  
	}

    public void Reset()
    {
        this.gameObject.SetActive(true);
        // The integer Random.Range excludes its upper bound, so index falls in 0..Length-1. With
        // an empty array the loop does nothing.
        int index = Random.Range(0, gosCase.Length);

        for (int i = 0; i < gosCase.Length; i++)
        {
            gosCase[i].SetActive(index == i);
        }
    }

    //=================================================================================================
    // 测试用
    //=================================================================================================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }
}
