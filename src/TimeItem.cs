/*
 * Per-object timer that subscribes to TimeManager's once-per-second tick and passes the seconds
 * elapsed since its own start mark to a callback. isRegistered guards Register and Unregister, so
 * repeated calls neither double-subscribe nor remove twice.
 */
using UnityEngine;

public class TimeItem
{
    public DelTiming eventOnTimming;
    private bool isRegistered;

    public float startTime { get; private set; }

    public void Register(DelTiming method = null)
    {
        if (!isRegistered)
        {
            TimeManager.eventOnTimming += Timing;
            // A null argument keeps any callback already assigned.
            if (method != null)
                this.eventOnTimming = method;
            // The mark is taken at the current count, so the first tick after registering reports
            // 1.
            SetStartTimeToCur();
            isRegistered = true;
        }
    }

    public void Unregister()
    {
        if(isRegistered)
        {
            TimeManager.eventOnTimming -= Timing;
            isRegistered = false;
        }
    }

    void Timing(float second)
    {
        SetTimeDiff(second - startTime);
    }

    public void SetStartTimeToCur()
    {
        this.startTime = TimeManager.curSecond;
    }

    void SetTimeDiff(float dissTime)
    {
        if (eventOnTimming != null)
        {
            eventOnTimming(dissTime);
        }
    }
}
