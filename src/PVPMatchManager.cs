/*
 * Settles the periodic PVP match. Once online time is available, Update loads the last settled
 * match number, reads the next finish time and subscribes TimeCount to the TimeManager tick. While
 * the PVPMatch system is open, each tick may compare the current match number with the stored one.
 * When matches have ended, GetAward opens the rank reward box and SetStage steps the stage through
 * each ended match. SetTime then stores the match number and refreshes nextFinishTime, and each
 * tick reports the remaining time to eventOnTime.
 */
using System;
using ZenveRix;
using UnityEngine;

public class PVPMatchManager : Singleton<PVPMatchManager> {
    public static DateTime nextFinishTime;

    bool isTimeInit;

    public static bool isOnLineTime;

    public int NavFlowers { get;private set; }

    /// <summary>
    /// Match number at the last settlement, compared with the current one to count ended matches.
    /// </summary>
    int preMatchNum;

    public int testDisMatch = 2;

    void Start () {
        
    }

    /// <summary>
    /// The block runs once, since SetStartTime sets isTimeInit.
    /// </summary>
    void Update () {
        if (!isTimeInit && AV_Manager.IsOnlineTime) {
            preMatchNum = LocalString<PVPData, ED_PvpData>.instance.GetInt (ED_PvpData.GetMatchTimeNum);
            isOnLineTime = true;
            SetStartTime ();
        }
    }

    void SetStartTime () {
        SetNextTime ();
        Debug.Log("下次比赛的时间 " + nextFinishTime);

        if (!isTimeInit) {
            isTimeInit = true;
            TimeManager.eventOnTimming += TimeCount;
        }
    }

    void OnDestroy () {

        if (isTimeInit) {
            TimeManager.eventOnTimming -= TimeCount;
        }
    }

    void SetNextTime(){
        nextFinishTime =  LocalString<PVPData, ED_PvpData>.instance.GetCurMatchNextTime ();
    }

    bool isCheckedAward;

    public delegate void DelTime (TimeSpan t);
    public static DelTime eventOnTime = null;

    DateTime checkTime;
    public void TimeCount (float s) {
        if (!LocalInt<GameSystemData, ED_GameSystem>.instance.IsOpen(ED_GameSystem.PVPMatch)) {
            return;
        }
        // Checks on the first tick, then again only after the date of TimeManager.nowTime changes.
        if (!isCheckedAward) {
            int num = LocalString<PVPData, ED_PvpData>.instance.ClacCurMatchNum ();
            int dis = num - preMatchNum;
            if (dis > 0) {
                Debug.Log ("领取奖励： 上次时间："+preMatchNum +"    当前时间："+num);
                GetAward ();
                // Updated after GetAward because SetStage counts ended matches from the old value;
                // updating first would make that count 0.
                preMatchNum = num;
            }

            checkTime = TimeManager.nowTime.Date;
            isCheckedAward = true;
        } else {
            if (checkTime != TimeManager.nowTime.Date) {
                isCheckedAward = false;
            }
        }

        if (eventOnTime != null) {
            var t = nextFinishTime - TimeManager.nowTime;
            eventOnTime.Invoke (t);
        }
    }

    //客户端获取当前段位的回报
    public static bool needShowNewStage;
    public ModelVersusRank curFinishedModel;

    public ModelVersusRank GetAward () {

        LocalInt<RedPointData, ED_RedPoint>.instance.SetData (ED_RedPoint.PvpMatch, 1);
        needShowNewStage = true;

        curFinishedModel = PVPPlayerManager.instance.modelRank;

        // With templateID 0 no box opens: all current flowers are removed and only the match time
        // advances.
        if (curFinishedModel.templateID != 0) {
            DropManager.instance.OpenVersusBox (curFinishedModel);
            SetStage ();
            return curFinishedModel;
        } else {
            PVPPlayerManager.instance.AddFlower (-LocalString<PVPData, ED_PvpData>.instance.Flower);
            SetTime ();
            curFinishedModel = null;
            return null;
        }
    }

    void SetStage () {//领取后要设置下次
        int num = LocalString<PVPData, ED_PvpData>.instance.ClacCurMatchNum ();
        int dis = num - preMatchNum;
        ModelVersusRank mv = PVPPlayerManager.instance.modelRank;
        // After each ended match tid becomes 21 minus the new stage, so stage 4 leads to 17 for
        // the next step; with dis 0 the old stage stays and flower stays 0.
        int tid = mv.templateID + 1;
        if (mv.Stage == 0) {
            tid += 8;
        } else if (mv.Stage < 5) {  
            tid += 6;
        }
        int ss = mv.Stage;
        int flower = 0;
        for (; dis > 0; dis--) {
            ss = StaticJson<StaticVersusRank>.Instance().GetStage (tid, out flower);
            tid = 20 - ss + 1;
        }
        NavFlowers = tid;
        Debug.Log("Match： 当前比赛周数："+num+" 上次停留的周数："+preMatchNum+ "老段位：" + mv.Stage + "，新段位是：" + ss + " 当前大红花：" + flower);
        LocalString<PVPData, ED_PvpData>.instance.SetData (ED_PvpData.Score, "0");
        LocalString<PVPData, ED_PvpData>.instance.SetData (ED_PvpData.PVPFlower, flower.ToString ());
        LocalString<PVPData, ED_PvpData>.instance.SetData (ED_PvpData.PVPStage, ss.ToString ());
        SetTime ();
        PVPPlayerManager.instance.SetModelRank ();
    }

    void SetTime () {
        LocalString<PVPData, ED_PvpData>.instance.SetMatchNum ();
        SetNextTime ();
        Debug.Log("设置下次比赛的时间为："+ nextFinishTime);
        LocalString<PVPData, ED_PvpData>.instance.SaveData ();
    }

    public bool CanDanceBattle () {
        // With a limit of 300, 299 seconds left returns false.
        if ((nextFinishTime - TimeManager.nowTime).TotalSeconds > GlobalParms.GetInt ("pvpLimitTimeByMatch")) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Only the minutes and seconds parts are used, so 1 h 5 min 7 s shows as "05:07".
    /// </summary>
    public string GetTimeCount () {
        var span = nextFinishTime - TimeManager.nowTime;
        string m = span.Minutes.ToString ();
        if (m.Length < 2) {
            m = "0" + m;
        }
        m += ":";
        string s = span.Seconds.ToString ();
        if (s.Length < 2) {
            s = "0" + s;
        }
        return m + s;
    }

    #region 测试代码

    [ContextMenu ("设置当前比赛时间")]
    public void KMDebug () {
        Debug.Log (" ---------KMDebug----------", this.gameObject);
        // Moving the settled match number back makes a later award check see testDisMatch ended
        // matches.
        preMatchNum -= testDisMatch;
        LocalString<PVPData, ED_PvpData>.instance.SetData (ED_PvpData.GetMatchTimeNum, preMatchNum.ToString ());
        SetNextTime ();
    }

    public void KMEditor () {
        Debug.Log (" ---------KMEditor----------", this.gameObject);
    }
    #endregion
}
