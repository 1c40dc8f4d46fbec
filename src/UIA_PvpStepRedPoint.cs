/*
 * Shows a red dot whenever A_PvpStepManager reports a claimable reward, refreshing on its
 * eventOnRefresh. It unsubscribes on destroy so the static event keeps no handler for a destroyed
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIA_PvpStepRedPoint : MonoBehaviour
{
    [SerializeField]
    private Image imgRedPoint;

    // Use this for initialization
    void Start()
    {
        A_PvpStepManager.eventOnRefresh += Refresh;
        Refresh();
    }

    private void OnDestroy()
    {
        A_PvpStepManager.eventOnRefresh -= Refresh;
    }

    private void Refresh()
    {
        if (imgRedPoint)
        {
            imgRedPoint.enabled = Singleton<A_PvpStepManager>.instance.HasRedPoint();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
