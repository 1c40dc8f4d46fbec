/*
 * Counts an unfinished dancer battle as lost when the app stays in the background or is closed for
 * longer than pvp_faild_offline_time. A pause stores a timestamp and a check flag in PlayerPrefs,
 * and a resume compares the real elapsed time. A flag left by a killed or quit app is judged by
 * Start on the next launch.
 */
using System;
using ZenveRix;
using UnityEngine;

public class PVPOfflineFaildManager:Singleton<PVPOfflineFaildManager> {

    /// <summary>
    /// 需要弹出提醒界面
    /// </summary>
    public static bool needShowTip;

	float preTime;
	bool isInitSelf;

	/// <summary>
	/// Stored as 1 or 0; a missing key reads as false.
	/// </summary>
	bool isCheckTime {
		get {
			if (PlayerPrefs.GetInt ("PvpOfflineCheck", 0) == 0) {
				return false;
			} else {
				return true;
			}
		}
		set {
			PlayerPrefs.SetInt ("PvpOfflineCheck", value ? 1 : 0);
		}
	}

	string ticks {
		get{
			return PlayerPrefs.GetString ("PvpOfflineTime", "0");
		}
		set {
			PlayerPrefs.SetString ("PvpOfflineTime", value);
		}
	}

	void Start () {
		// Pause events that arrive before Start are ignored.
		isInitSelf = true;
		if (isCheckTime) {
			// Cleared before comparing, so a saved pause is judged only once.
			isCheckTime = false;
			double d = TimeManager.GetDiffTimeSecond (ticks);
			if (d > GlobalParms.GetFloat ("pvp_faild_offline_time")) {
				Debug.Log ("------上次的尬舞失败");
                needShowTip = true;
                PVPFinishManager.instance.FinishByOffline ();
			}
		}
	}

    public void OnApplicationPause(bool pause)
    {
		if (isInitSelf) {
			// During the training and handbook dances a pause only pauses the rhythm; no loss is recorded.
			if (BattleFlow.IsDancerFlow () && !BattleFlow.IsFlow(BattleFlowType.DancerBattle)) {
				if (pause) {
					RhythmManager.instance.Pause ();
				} else {
					RhythmManager.instance.Continue ();
				}
			} else if(BattleFlow.IsFlow(BattleFlowType.DancerBattle)) {
				if (pause) {
					// Tracked only for an unfinished battle after the guide dance; preTime serves
					// the resume check, the saved ticks a restart.
					if(!PVPFinishManager.isFinished && ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishDance()){
                        preTime = Time.realtimeSinceStartup;
						ticks = TimeManager.GetCurTime ().ToString ();
						isCheckTime = true;
						RhythmManager.instance.Pause ();
					}
				} else {
					if(!PVPFinishManager.isFinished&& ZenveRix.LocalInt<GuideData, ED_Guide>.instance.IsFinishDance()){
						isCheckTime = false; 
						// With a limit of 30, resuming 31 seconds after the pause disposes the
						// rhythm, applies the offline loss and exits the flow.
						if (Time.realtimeSinceStartup > preTime + GlobalParms.GetFloat ("pvp_faild_offline_time")) {
							RhythmManager.instance.Dispose ();
							Debug.Log ("后台时间过长导致失败了");
                            needShowTip = true;
							PVPFinishManager.instance.FinishByOffline ();
							BattleFlow.ExitCurrentFlow ();
						} else {
							RhythmManager.instance.Continue ();
						}
					}
				}
			}
		}
    }

	void OnApplicationQuit () {
		if (BattleFlow.IsFlow (BattleFlowType.DancerBattle) && !PVPFinishManager.isFinished) {
				ticks =  DateTime.Now.Ticks.ToString ();
				isCheckTime = true;
				Debug.Log ("应用退出");
		}
	}

	#region KMDebug

	public void KMDebug () {
		Debug.Log (" ---------KMDebug----------", this.gameObject);

	}

	public void KMEditor () {
		Debug.Log (" ---------KMEditor----------", this.gameObject);
	}
	#endregion
}
