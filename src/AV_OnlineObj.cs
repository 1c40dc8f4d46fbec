/*
 * Hides the assigned object until AV_Manager reports server time, showing it at once if already
 * online; the handler unsubscribes after its first call.
 */
using UnityEngine;

public class AV_OnlineObj : MonoBehaviour
{
    [SerializeField]
    private GameObject goObj;
    // Use this for initialization
    void Start()
    {
        if (AV_Manager.IsOnlineTime)
        {
            ShowGo();
        }
        else
        {
            AV_Manager.eventOnline+= OnLine;
            if (goObj)
                goObj.SetActive(false);
        }

    }
    void OnLine()
    {
        AV_Manager.eventOnline -= OnLine;
        ShowGo();
    }
    void ShowGo()
    {
        if (goObj)
            goObj.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
