/*
 * Shows a red dot while WishManager.HasRedPoint is true. It refreshes at Start and each time the
 * static eventOnRedPoint fires. OnDestroy unsubscribes so the static event does not keep calling
 * destroyed components.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWishRedPoint : MonoBehaviour
{
    [SerializeField] Image imgRedPoint;
    void Start()
    {
        WishManager.eventOnRedPoint += Refresh;
        Refresh();
    }

    void OnDestroy()
    {
        WishManager.eventOnRedPoint -= Refresh;
    }

    void Refresh()
    {
        if (imgRedPoint)
        {
            imgRedPoint.enabled = Singleton<WishManager>.instance.HasRedPoint();
        }
    }

    void Update()
    {

    }
}
