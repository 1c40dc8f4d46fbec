/*
 * Tracks how many ad-based recoveries the player has used, up to 6, and lets each one expire after
 * a configured time. LookAd raises the count and restores the current roles' stamina by the
 * configured amount. On each TimeManager tick while the count is above 0, a timer advances, and
 * the count drops by one whenever the timer reaches the current entry's adTime. The count and the
 * time of the last change are stored in the PVP local data, so time elapsed since that stamp is
 * picked up on the first tick after start.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

public class PVPRecoverManager : Singleton<PVPRecoverManager>
{
    /// <summary>
    /// Backing count, loaded from storage in Start; writes go through curCount.
    /// </summary>
    [SerializeField]
    [DisableEdit]
    int mCount;
    int curCount
    {
        get
        {
            return mCount;
        }
        set
        {
            // Going from 0 to 1 starts a new cooldown, so the timer and the stored timestamp are
            // reset; this is checked before clamping.
            bool isReset = mCount == 0 && value == 1;
            // Clamping to 0..6 means a LookAd at 6 leaves the count and storage unchanged.
            value = Mathf.Clamp(value, 0,6);
            if (mCount!=value)
            {
                mCount = value;
                if (isReset)
                {
                    mTime = 0;
                    LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.LookAdTime, TimeManager.GetCurTime().ToString());
                }
                LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.LookAdCount, mCount.ToString());
            }
        }
    }
    [SerializeField]
    [DisableEdit]
    int mTime=-1;
    int adTime
    {
        get
        {
            // On the first read, the seconds since the stored timestamp become the starting timer
            // value.
            if (mTime == -1)
            {
                double t = TimeManager.GetDiffTimeSecond(LocalString<PVPData, ED_PvpData>.instance.GetData(ED_PvpData.LookAdTime));
                mTime = (int)t;
            }
            return mTime;
        }
        set
        {
            mTime = value;
        }
    }
    /// <summary>
    /// Configuration entry keyed by the current count.
    /// </summary>
    public ModelVersusRecover model
    {
        get
        {
            return StaticJson<StaticVersusRecover>.Instance().GetModelById(mCount);
        }
    }
    public int CurRecoverTime
    {
        get
        {
            // Reads the entry for the next count, the one LookAd would use.
            return StaticJson<StaticVersusRecover>.Instance().GetModelById(mCount +1).recover;
        }
    }
    void Start()
    {
        mCount = LocalString<PVPData, ED_PvpData>.instance.GetInt(ED_PvpData.LookAdCount);
        TimeManager.eventOnTimming += Timing;
        // Runs one tick at once so the saved elapsed time is loaded and checked immediately.
        Timing(0);
    }
    void OnDestroy()
    {
        TimeManager.eventOnTimming -= Timing;
    }
    /// <summary>
    /// Adds one per tick while any count is used, and a stored backlog is worked off one count per
    /// tick. If each entry's adTime is 600 and 1500 seconds have elapsed, the count drops on two
    /// ticks, leaving 302.
    /// </summary>
    void Timing(float second)
    {
        if(curCount>0)
        {
            adTime++;
            if(adTime>=model.adTime)
            {
                RecoverAdTime();
            }
        }
    }
    void RecoverAdTime()
    {
        // The surplus is kept rather than zeroed, so time beyond one period counts toward the
        // next.
        adTime-=model.adTime;
        curCount-=1;
        LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.LookAdCount,curCount.ToString());
        LocalString<PVPData, ED_PvpData>.instance.SetData(ED_PvpData.LookAdTime, TimeManager.GetCurTime().ToString());
        LocalString<PVPData, ED_PvpData>.instance.SaveData();
    }
    /// <summary>
    /// Raises the count first, so the stamina restored comes from the entry for the new count; at 6
    /// the count stays and entry 6 is used again.
    /// </summary>
    public void LookAd()
    {
        curCount+=1;
        List<ModelRole> roles=LocalString<PVPData, ED_PvpData>.instance.curRoles;
        for (int i = 0; i < roles.Count; i++)
        {
            roles[i].RecoverStaTime(model.recover);
        }
        LocalString<PVPData, ED_PvpData>.instance.SaveData();
    }
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------",gameObject);
    }
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
