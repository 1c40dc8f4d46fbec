/*
 * Shows a red dot at start when a sign-in is possible and hides it after eventOnSign fires. The
 * dot never turns itself back on, so a new day shows the dot only when this object starts again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISignRedPoint : MonoBehaviour
{
    [SerializeField]
    private Image imgRedPoint;
    // Use this for initialization
    void Start()
    {
        SignManager.eventOnSign += OnSign;
        if (imgRedPoint)
        {
            imgRedPoint.enabled = Singleton<SignManager>.instance.CanSign();
        }
    }

    private void OnDestroy()
    {
        SignManager.eventOnSign -= OnSign;
    }

    private void OnSign()
    {
        if (imgRedPoint)
        {
            imgRedPoint.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
