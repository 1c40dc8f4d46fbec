/*
 * Click handler that calls NativeReviewRequest.RequestReview and logs that the button was pressed.
 */
using UnityEngine;

public class UIBtnRateGame : MonoBehaviour
{

    public UIBtnRateGame()
    {
    }

    // Use this for initialization
    void Start()
    {

    }
    public void OnClick()
    {
        NativeReviewRequest.RequestReview();
        Debug.Log("点击了评论");
    }

}
