// Stand-in for the OneWay ads SDK: ads are always ready; a shown ad finishes on the next frame.
using System;
using UnityEngine;

public static class OneWaySDK
{
	/// <summary>Raised with the placement id when a shown ad has finished.</summary>
	public static event Action<string> onAdFinished;

	public static bool isRewardedAdReady()
	{
		return true;
	}

	public static bool isInterstitialAdReady()
	{
		return true;
	}

	public static void showRewardedAd(string placementId)
	{
		Debug.Log("OneWay stand-in: rewarded ad shown, " + placementId);
		AdFinisher.NextFrame(() => Finish(placementId));
	}

	public static void showInterstitialAd(string placementId)
	{
		Debug.Log("OneWay stand-in: interstitial ad shown, " + placementId);
		AdFinisher.NextFrame(() => Finish(placementId));
	}

	static void Finish(string placementId)
	{
		Debug.Log("OneWay stand-in: ad finished, " + placementId);
		if (onAdFinished != null)
		{
			onAdFinished(placementId);
		}
	}
}

/// <summary>Hidden object that ends a shown ad in its first Update, then goes away.</summary>
internal class AdFinisher : MonoBehaviour
{
	Action finish;

	public static void NextFrame(Action finish)
	{
		var go = new GameObject("Ad stand-in");
		DontDestroyOnLoad(go);
		go.AddComponent<AdFinisher>().finish = finish;
	}

	void Update()
	{
		Destroy(gameObject);
		finish();
	}
}
