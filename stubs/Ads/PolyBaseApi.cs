// Stand-in for the Polymer ads SDK: ads are always ready; a shown ad finishes on the next frame.
using System;
using UnityEngine;

namespace Polymer
{
	public static class PolyBaseApi
	{
		/// <summary>Raised with the placement id when a shown ad has finished.</summary>
		public static event Action<string> onAdFinished;

		public static bool isRewardReady()
		{
			return true;
		}

		public static bool isInterstitialReady(string placementId)
		{
			return true;
		}

		public static void showRewardAd(string placementId)
		{
			Debug.Log("Polymer stand-in: rewarded ad shown, " + placementId);
			AdFinisher.NextFrame(() => Finish(placementId));
		}

		public static void showIntersitialAd(string placementId)
		{
			Debug.Log("Polymer stand-in: interstitial ad shown, " + placementId);
			AdFinisher.NextFrame(() => Finish(placementId));
		}

		static void Finish(string placementId)
		{
			Debug.Log("Polymer stand-in: ad finished, " + placementId);
			if (onAdFinished != null)
			{
				onAdFinished(placementId);
			}
		}
	}
}
