/*
 * Mirrors QTEManager's show and hide notifications onto one target object. It subscribes in Start
 * and unsubscribes in OnDestroy, so only changes after Start are reflected.
 */
using UnityEngine;

/// <summary>
/// qte进出场时动画激活关闭
/// </summary>
public class UIFollowActQte : MonoBehaviour {
    [SerializeField] private GameObject target;
    // Use this for initialization
    void Start () {
        QTEManager.eventShowQte += Show;
	}

    void OnDestroy()
    {
        QTEManager.eventShowQte -= Show;
    }

    void Show(bool isShow)
    {
        // A missing target is skipped silently.
        if (target)
        {
            target.SetActive(isShow);
        }
    }

    void Update () {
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
