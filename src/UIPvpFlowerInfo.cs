/*
 * Shows a count of flowers by activating the first count entries of goFlowers and deactivating the
 * rest. Count 2 of 4 turns on entries 0 and 1, and counts above the array length show them all.
 */
using UnityEngine;

public class UIPvpFlowerInfo : MonoBehaviour
{



    [SerializeField]
    GameObject[] goFlowers;
	void Start ()
    {

    }
    public void Refresh(int count)
    {
        for (int i = 0; i < goFlowers.Length; i++)
        {
            bool state = i < count;
            goFlowers[i].SetActive(state);
        }
    }
    void Update ()
    {
		
	}

    #region 01.zenverix
    public void KMDebug()
    {
        Debug.Log(
            " ---------" + "KMDebug" + "----------"
            , gameObject);


    }
    public void KMEditor()
    {
        Debug.Log(
            " ---------" + "KMEditor" + "----------"
            , gameObject);


    }
    #endregion
}
