/*
 * Shows a tip object whenever the FloorCaseManager holds at least one case. It subscribes in Start
 * and sets the initial state from CaseCount, shows the tip directly when a case is created, and
 * recounts when a case finishes or on reborn.
 */
using UnityEngine;

public class UIFloorCaseTip : MonoBehaviour
{
    [SerializeField]
    GameObject goTip;

	// Use this for initialization
	void Start ()
    {
        FloorCaseManager.eventOnCreateCase += OnCreate;
        FloorCaseManager.eventOnFinishCase += OnFinish;
        // Reborn reuses OnFinish, so both paths recount instead of assuming the tip should hide.
        FloorCaseManager.eventOnReborn += OnFinish;

        CheckHide();
    }

    void OnDestroy()
    {
        FloorCaseManager.eventOnCreateCase -= OnCreate;
        FloorCaseManager.eventOnFinishCase -= OnFinish;
        FloorCaseManager.eventOnReborn -= OnFinish;
    }

    void CheckHide()
    {
        // A count of zero or less hides the tip; goTip is optional, so every toggle checks it
        // first.
        if (Singleton<FloorCaseManager>.instance.CaseCount < 1)
        {
            if(goTip)
            {
                goTip.SetActive(false);
            }
            
        }
        else
        {
            if (goTip)
            {
                goTip.SetActive(true);
            }
        }
    }

    void OnCreate(ModelFloor m)
    {
        if (goTip)
        {
            goTip.SetActive(true);
        }
    }

    void OnFinish(ModelFloor m)
    {
        CheckHide();
    }

	// Update is called once per frame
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
