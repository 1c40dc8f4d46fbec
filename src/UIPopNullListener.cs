/*
 * While alive, subscribes to UIPopupCtrl's open and close notification and checks, at start and on
 * each notification, whether no popup prefab is on show.
 */
using UnityEngine;

/// <summary>
/// 弹出窗口，没有打开的时候调用
/// </summary>
public class UIPopNullListener : MonoBehaviour {

	void Start () {
        //监听主界面打开
        UIPopupCtrl.eventOnOpen += OnWindowOpen;
        OnWindowOpen();
    }

    void OnDestroy()
    {
        //监听主界面打开
        UIPopupCtrl.eventOnOpen -= OnWindowOpen;
    }

    void OnWindowOpen()
    {
        // Relies on UIPopupCtrl.instance already being set by its Awake.
        if (UIPopupCtrl.instance.CurShowPrb == null)
        {

        }
    }

    void Update () {
	
	}

    public void KMDebug()
    {
        UnityEngine.Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        UnityEngine.Debug.Log(" ---------KMEditor----------", gameObject);
    }

}
