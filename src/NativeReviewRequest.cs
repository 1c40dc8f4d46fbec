/*
 * Static wrapper that forwards a review request to StoreReview.RequestReview.
 */
using UnityEngine;

public class NativeReviewRequest
{
	public static void RequestReview()
	{
		StoreReview.RequestReview();
    }
}
