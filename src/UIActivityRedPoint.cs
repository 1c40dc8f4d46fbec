/*
 * Shows the activity red point when the wish, PVP step or sign manager reports one. It re-checks
 * whenever any of their events fire, and once at Start.
 */
using UnityEngine;
using ZenveRix;
using UnityEngine.UI;

public class UIActivityRedPoint : MonoBehaviour
{
    [SerializeField]
    Image imgRedPoint;
    void Start()
    {
        WishManager.eventOnRedPoint += Refresh;
        A_PvpStepManager.eventOnRefresh += Refresh;
        SignManager.eventOnSign += Refresh;
        Refresh();
    }

    void OnDestroy()
    {
        WishManager.eventOnRedPoint -= Refresh;
        A_PvpStepManager.eventOnRefresh -= Refresh;
        SignManager.eventOnSign -= Refresh;
    }

    private void Refresh()
    {
        if (imgRedPoint)
        {
            // Managers are checked in order (wish, then PVP step, then sign), and checking stops
            // at the first one that reports true.
            bool b = Singleton<WishManager>.instance.HasRedPoint();
            if (!b)
            {
                b = Singleton<A_PvpStepManager>.instance.HasRedPoint();
            }
            if (!b)
            {
                b = Singleton<SignManager>.instance.HasRedPoint();
            }
            imgRedPoint.enabled = b;
        }
    }

    void Update()
    {

    }
}
