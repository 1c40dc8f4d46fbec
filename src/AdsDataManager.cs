using System;
using UnityEngine;

/// <summary>
/// Shows the game's ads: rewarded ads and the mission and reborn interstitials. OneWay is used until
/// its daily count is spent, then Polymer. The callback runs when the SDK reports the ad finished;
/// one ad at a time.
/// </summary>
public class AdsDataManager : Singleton<AdsDataManager>
{
	const string OneWayCountKey = "OneWayAdCount";
	const int OneWayMax = 10;
	const string AwardId = "award";
	const string MissionId = "mission";
	const string RebornId = "reborn";

	public static event Action eventOnShow;
	public static event Action eventOnFinished;

	Ad_Base_Interface oneWayAward = new Ad_OneWayReward(AwardId);
	Ad_Base_Interface upAward = new Ad_UpReward(AwardId);
	Ad_Base_Interface oneWayMission = new Ad_OneWayInter(MissionId);
	Ad_Base_Interface upMission = new Ad_UpInter(MissionId);
	Ad_Base_Interface oneWayReborn = new Ad_OneWayInter(RebornId);
	Ad_Base_Interface upReborn = new Ad_UpInter(RebornId);

	/// <summary>Placement of the ad being shown; null when none is.</summary>
	string curId;
	Action curCallBack;

	protected override void Init()
	{
		base.Init();
		OneWaySDK.onAdFinished += OnAdFinished;
		Polymer.PolyBaseApi.onAdFinished += OnAdFinished;
	}

	new void OnDestroy()
	{
		base.OnDestroy();
		OneWaySDK.onAdFinished -= OnAdFinished;
		Polymer.PolyBaseApi.onAdFinished -= OnAdFinished;
	}

	public void ShowAwardAd(Action callBack)
	{
		Show(AwardId, oneWayAward, upAward, callBack);
	}

	public void ShowMissionInter(Action callBack)
	{
		Show(MissionId, oneWayMission, upMission, callBack);
	}

	public void ShowRebornInter(Action callBack)
	{
		Show(RebornId, oneWayReborn, upReborn, callBack);
	}

	/// <summary>
	/// Gives up the ad being shown (its overlay was tapped away): no callback, and ads can be shown
	/// again.
	/// </summary>
	public void ResetGame()
	{
		curId = null;
		curCallBack = null;
	}

	/// <summary>
	/// A new day: OneWay may be used again. The time of the reset is kept under TimeManager.TimeKey,
	/// which TimeManager compares with the next server time.
	/// </summary>
	public static void ResetOneWayCount()
	{
		PlayerPrefs.SetInt(OneWayCountKey, 0);
		PlayerPrefs.SetString(TimeManager.TimeKey, TimeManager.nowTime.Ticks.ToString());
	}

	void Show(string id, Ad_Base_Interface oneWay, Ad_Base_Interface up, Action callBack)
	{
		if (curId != null)
		{
			return;
		}
		int oneWayCount = PlayerPrefs.GetInt(OneWayCountKey, 0);
		Ad_Base_Interface ad = oneWayCount < OneWayMax && oneWay.IsReady() ? oneWay : up;
		if (!ad.IsReady())
		{
			ToastManager.Show("广告还没有准备好，请稍后再试");
			return;
		}
		if (ad == oneWay)
		{
			PlayerPrefs.SetInt(OneWayCountKey, oneWayCount + 1);
		}
		curId = id;
		curCallBack = callBack;
		if (eventOnShow != null)
		{
			eventOnShow();
		}
		ad.Show();
	}

	void OnAdFinished(string id)
	{
		if (id != curId)
		{
			return;
		}
		Action callBack = curCallBack;
		ResetGame();
		if (eventOnFinished != null)
		{
			eventOnFinished();
		}
		callBack();
	}
}
