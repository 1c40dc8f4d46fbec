/*
 * At start, shows the TapTap or the UC object according to TestFlightManager's static flag; an
 * unassigned object is skipped.
 */
using UnityEngine;

public class TestFlightActive : MonoBehaviour
{
    [SerializeField]
    GameObject goTapTap;

    [SerializeField]
    GameObject goUc;
	// Use this for initialization
	void Start ()
    {
        if (goTapTap)
        {
            goTapTap.SetActive(TestFlightManager.isTapTap);
        }
        if (goUc)
        {
            goUc.SetActive(TestFlightManager.isUc);
        }
    }
}
