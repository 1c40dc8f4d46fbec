// Stand-in for the platform's in-app store review dialog: no store here, requests are logged.
using UnityEngine;

public static class StoreReview
{
	/// <summary>Asks the platform to show the store's review dialog.</summary>
	public static void RequestReview()
	{
		Debug.Log("StoreReview stand-in: review dialog requested");
	}
}
