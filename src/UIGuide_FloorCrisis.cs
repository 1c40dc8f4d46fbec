/*
 * Waits for the player to unlock a floor at index 2 or higher, then has FloorCaseManager create a
 * guide crisis. It finishes the FloorCrisis step once a case creation is reported.
 */
using ZenveRix;
using UnityEngine;


/// <summary>
/// 首次遇到层战
/// </summary>
public class UIGuide_FloorCrisis : UIGuide_Base
{

    // Use this for initialization
    void Start()
    {

    }


    protected override void OnShow()
    {
        base.OnShow();
        FloorData.eventOnUnlock += OnUnlock;
        FloorCaseManager.eventOnCreateCase += OnCrisisCreate;
    }

    private void OnDestroy()
    {
        FloorData.eventOnUnlock -= OnUnlock;
        FloorCaseManager.eventOnCreateCase -= OnCrisisCreate;
    }


    void OnUnlock(ModelFloor m)
    {
        int indexFloor = ZenveRix.LocalString<FloorData, E_Floor>.instance.GetFloorIndex(m);
        // Unlocking the floor at index 1 does nothing, while unlocking index 2 triggers the
        // crisis.
        if (indexFloor >= 2)
        {
            FloorCaseManager.instance.GuideCreateCrisis();
        }
    }

    void OnCrisisCreate(ModelFloor m)
    {
        // Unsubscribes first, so a second creation does not finish the step again.
        FloorData.eventOnUnlock -= OnUnlock;
        FloorCaseManager.eventOnCreateCase -= OnCrisisCreate;
        SetFinish();
    }

    //===================GM=====================
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }

    public override ED_Guide GuideType()
    {
        return ED_Guide.FloorCrisis;
    }
}
