/*
 * Fetches PVP leaderboards from the LeanCloud PVPData class: one list of top scores and one of the
 * player's current stage. Each query clears its list, runs asynchronously, and on completion only
 * fills the list and sets a flag. Update then raises the matching static event with the list, or
 * shows a toast when a query failed or was cancelled. Both queries count only records updated
 * after the current match start time and return at most 50.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LeanCloud;
using ZenveRix;

public class PVPRankManager : Singleton<PVPRankManager>
{
    public delegate void DelOnListAvObject(List<AVObject> list);
    public static DelOnListAvObject eventOnShowRankSpc;
    /// <summary>
    /// Set by the query callbacks and cleared by Update, which hands the results to listeners from
    /// Unity's update loop.
    /// </summary>
    bool updateShowRankSpc;
    public List<AVObject> showRankSpcObjs=new List<AVObject>();
    public static DelOnListAvObject eventOnShowRankCur;
    bool updateShowRankCur;
    bool updateShowTip;
    public List<AVObject> showRankCurObjs = new List<AVObject>();
    /// <summary>
    /// Name of the cloud class that both queries read.
    /// </summary>
    public const string PVP_Class_Name = "PVPData";
    void Start()
    {
        
    }
    [ContextMenu("取排行")]
    public void GetRank()
    {
        showRankSpcObjs.Clear();
        AVQuery<AVObject> query = new AVQuery<AVObject>(PVP_Class_Name);

        query = new AVQuery<AVObject>(PVP_Class_Name);
        query = query.OrderByDescending("score");
        // Records with a score of 0 are excluded, so only players who have scored are listed.
        query = query.WhereNotEqualTo("score", 0);
        DateTime time = LocalString<PVPData, ED_PvpData>.instance.GetCurMatchStartTime();
        // Only records updated since the current match started are counted.
        query = query.WhereGreaterThan("updatedAt", time);
        query = query.Limit(50);
        // FindAsync completes later; the callback only appends results and sets flags, leaving
        // event calls to Update.
        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCanceled || t.IsFaulted)
            {
                updateShowTip = true;
                Debug.Log("保存失败" + t.Exception);
            }
            else
            {
                foreach (var todo in t.Result)
                {
                    showRankSpcObjs.Add(todo);
                }
                updateShowRankSpc = true;
            }
        });
    }
    [ContextMenu("取当前段位排行")]
    public void GetCurStepRank()
    {
        showRankCurObjs.Clear();
        AVQuery<AVObject> query = new AVQuery<AVObject>(PVP_Class_Name);

        // Ordered by flowers, the key the stage list is shown by, so the 50 entries returned are the
        // stage's top players.
        query = query.OrderByDescending("flower");
        // Only players on the same stage as the local player are listed.
        query = query.WhereEqualTo("step", LocalString<PVPData, ED_PvpData>.instance.Stage);
        DateTime time = LocalString<PVPData, ED_PvpData>.instance.GetCurMatchStartTime();
        query = query.WhereGreaterThan("updatedAt", time);
        query = query.Limit(50);
        query.FindAsync().ContinueWith(t =>
        {
            if (t.IsCanceled || t.IsFaulted)
            {
                updateShowTip = true;
                Debug.Log("保存失败" + t.Exception);
            }
            else
            {
                foreach (var todo in t.Result)
                {
                    showRankCurObjs.Add(todo);
                }
                updateShowRankCur = true;
            }
        });
    }
    /// <summary>
    /// Checks each flag once per frame, clears it, then raises the event. A failed query shows one
    /// toast even if both queries failed in the same frame.
    /// </summary>
    void Update()
    {
        if(updateShowRankSpc)
        {
            updateShowRankSpc = false;
            if(eventOnShowRankSpc!=null)
            {
                eventOnShowRankSpc(this.showRankSpcObjs);
            }
        }
        if (updateShowRankCur)
        {
            updateShowRankCur = false;
            if (eventOnShowRankCur != null)
            {
                eventOnShowRankCur(this.showRankCurObjs);
            }
        }
        if (updateShowTip)
        {
            updateShowTip = false;
            ToastManager.Show("由于舞场争霸激烈，导致尬舞榜无法正常显示，请稍后再试");
        }
    }
}
