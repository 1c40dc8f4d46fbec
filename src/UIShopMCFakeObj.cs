/*
 * Once at Start, shows goMain and hides goFake when ShopMonthCardManager.IsMainTime is true, and
 * does the reverse otherwise; an object that is not assigned is skipped.
 */
using UnityEngine;

public class UIShopMCFakeObj : MonoBehaviour {
    [SerializeField]
    private GameObject goMain;
    [SerializeField]
    private GameObject goFake;

	void Start () {
        if (goFake)
        {
            goFake.SetActive(!ShopMonthCardManager.IsMainTime);
        }if (goMain)
        {
            goMain.SetActive(ShopMonthCardManager.IsMainTime);
        }
	}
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
