/*
 * Keeps the ShopNewFreeBox red point flag in step with free chest availability. It reads the saved
 * flag at start. On each TimeManager tick it compares the time since FreeTimeCount with
 * DropManager.minutes, and it writes and saves the flag only when availability changes.
 */
using UnityEngine;

public class FreeBoxManager : MonoBehaviour
{

    bool canGet;
    // Use this for initialization
    void Start()
    {
        // Starting from the saved flag means nothing is written when the flag already matches.
        canGet = ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.GetData(ED_RedPoint.ShopNewFreeBox) == 0 ? false : true;
        TimeManager.eventOnTimming += RefreshTime;
        // Called once right away so the flag is correct before the first tick.
        RefreshTime(0);
    }

    private void OnDestroy()
    {
        TimeManager.eventOnTimming -= RefreshTime;
    }

    private void RefreshTime(float time)
    {
        System.TimeSpan ts1 = TimeManager.GetDiffDataTime(ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.FreeTimeCount));
        System.TimeSpan ts2 = new System.TimeSpan(0, DropManager.minutes, 0);
        // Same strict test as DropManager.CanOpenFreeBox, so the red point and the free chest
        // check agree.
        if (ts2 < ts1)//可以免费了
        {
            if (!canGet)
            {
                canGet = true;
                ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.ShopNewFreeBox, 1);
                ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
            }
        }
        else
        {
            if (canGet)
            {
                canGet = false;
                ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.ShopNewFreeBox, 0);
                ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SaveData();
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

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
