/*
 * Keeps the game clock. A coroutine raises curSecond once per second and notifies eventOnTimming
 * subscribers with the new count. nowTime returns local time until RefreshCurTime is called, and
 * from then on returns the synced server time advanced by the real seconds since the sync.
 * RefreshCurTime also compares the synced date with a tick count stored in PlayerPrefs to decide
 * whether to reset an ads counter. The helpers turn tick counts, given as longs or decimal
 * strings, into DateTime values and measure spans from nowTime.
 */
using UnityEngine;
using System.Collections;
using System;

public class TimeManager : Singleton<TimeManager> {
    public const string TimeKey = "Time_Off";
    public static bool IsServerTime { get; private set; }
    /// <summary>
    /// Server time taken at the moment of sync; nowTime adds the seconds since the sync to it.
    /// </summary>
    private static DateTime mTime;
    private static float syncRealtime;
    public static DateTime nowTime
    {
        get
        {
            if (IsServerTime)
            {
                // realtimeSinceStartup keeps running while timeScale is 0. A sync at 10:00:00
                // followed by 90 real seconds gives 10:01:30.
                return serverTime.AddSeconds(Time.realtimeSinceStartup - syncRealtime);
            }
            else
            {
                return System.DateTime.Now;
            }
        }
    }
    static DateTime serverTime
    {
        get
        {
            return mTime;
        }
        set
        {
            mTime = value;
        }
    }
    public static DelTiming eventOnTimming;
    private static int mSceond = 0;
    public static int curSecond
    {
        get { return mSceond; }
        // Each assignment, including the increment in TimeCount, notifies subscribers with the new
        // value.
        private set
        {
            mSceond = value;
            if(eventOnTimming !=null)
            {
                eventOnTimming(value);
            }
        }
    }

    private void Start()
    {
        StartCoroutine(TimeCount());
        // Keeps this object and its counting coroutine alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public static void RefreshCurTime(DateTime dt)
    {
        IsServerTime = true;
        serverTime = dt;
        syncRealtime = Time.realtimeSinceStartup;
        // A missing key defaults to "0", which is tick 0, the earliest DateTime. That date differs
        // from any synced date, so the check below runs on the first sync.
        var toffStr = PlayerPrefs.GetString(TimeKey, "0");
        var oldTime = new System.DateTime(long.Parse(toffStr));
        // The reset needs both a different calendar date and a gap of at least a full day. For
        // example, 23:00 to 08:00 the next day is a new date but only 9 hours later, so no reset
        // happens.
        if (!nowTime.Date.Equals(oldTime.Date))
        {
            var tossp = nowTime - oldTime;
            if (tossp.TotalDays >= 1)
            {
                AdsDataManager.ResetOneWayCount();
            }
        }
    }

    IEnumerator TimeCount()
    {
        while (true)
        {
            // WaitForSeconds uses scaled time, so the count pauses while timeScale is 0.
            yield return new WaitForSeconds(1);
            curSecond++;
            ZenveRix.LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.GameTime, 1);
        }
    }

    public static double GetDiffTimeSecond(string str)
    {
        return GetDiffDataTime(str).TotalSeconds;
    }

    public static double GetDiffTimeMinute(string str)
    {
        return GetDiffDataTime(str).TotalMinutes;
    }

    public static double GetDiffTimeSecond(long l)
    {
        return GetDiffDataTime(l).TotalSeconds;
    }

    public static TimeSpan GetDiffDataTime(string str)
    {
        // A null or empty string gives a zero span. Any other string must parse as a tick count,
        // or long.Parse throws.
        if (string.IsNullOrEmpty(str))
            return new TimeSpan(0);
        var ts = nowTime - GetDateTime(str);
        return ts;
    }

    public static TimeSpan GetDiffDataTime(long l)
    {
        TimeSpan ts = nowTime - GetDateTime(l);
        return ts;
    }

    public static double GetDiffTimeSecond(long per, long after)
    {
        var perTime = new System.DateTime(per);
        var curTime = new System.DateTime(after);
        // Both arguments are tick counts; the result is positive when after is later than per.
        return (curTime - perTime).TotalSeconds;
    }

    public static DateTime GetDateTime(string str)
    {
        var l = long.Parse(str);
        return GetDateTime(l);
    }

    public static DateTime GetDateTime(long l)
    {
        var dt = new System.DateTime(l);
        return dt;
    }

    public static long GetCurTime()
    {
        return nowTime.Ticks;
    }

    public void KMDebug()
    {
        UnityEngine.Debug.Log(" ---------KMDebug----------" + GetCurTime(), gameObject);
        Debug.Log(GetDiffTimeSecond("636316497970031098"));
        Debug.Log(GetDiffTimeMinute("636316497970031098"));
    }
    public void KMEditor()
    {
        UnityEngine.Debug.Log(" ---------KMEditor----------", gameObject);
    }

}
