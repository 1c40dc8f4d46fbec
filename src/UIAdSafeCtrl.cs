/*
 * While an ad is showing, activates a blocking object that can be clicked away only after three
 * seconds, which hides it and calls ResetGame on the ads manager; the ad finishing also hides it.
 */
using UnityEngine;

public class UIAdSafeCtrl : MonoBehaviour {
    [SerializeField]
    GameObject goCol;

    bool canClick = false;

	// Use this for initialization
	void Start () {
        AdsDataManager.eventOnShow += OnShow;
        AdsDataManager.eventOnFinished += OnFinish;
    }

    void OnDestroy() {
        AdsDataManager.eventOnShow -= OnShow;
        AdsDataManager.eventOnFinished -= OnFinish;
    }

    void OnShow() {
        goCol.SetActive(true);
        canClick = false;

        KMTime.AddTimeCount(3f, WaitForClick);
    }

    void OnFinish() {
        goCol.SetActive(false);
        canClick = false;
    }

    void WaitForClick( float cur,float sum ) {
        // Only the final tick, when the elapsed count equals the total, unlocks clicking.
        if (cur == sum) {
            canClick = true;
        }
    }

    public void OnClick() {
        if (canClick) {
            OnFinish();
            Singleton<AdsDataManager>.instance.ResetGame();
            Debug.Log("点击恢复了广告时间 ---- ");
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
