/*
 * Toggles an achievement red-point image from AchievementData's hasRedPoint flag. It sets the
 * image once at Start, then again on each eventHasRedPoint, and unsubscribes when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchieveRedPoint : MonoBehaviour {
    [SerializeField]
    private Image imgRedPoint;

	// Use this for initialization
	void Start () {
        AchievementData.eventHasRedPoint += EventRedPoint;

        EventRedPoint(ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.hasRedPoint);
	}

    void OnDestroy() {
        AchievementData.eventHasRedPoint -= EventRedPoint;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void EventRedPoint(bool has) {
        // Unity's bool conversion skips the image when it is unassigned or destroyed.
        if (imgRedPoint)
            imgRedPoint.enabled = has;
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
