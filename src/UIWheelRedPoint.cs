/*
 * Shows its red point while WheelSkillManager has no current wheel skill, checking once at Start
 * and again on each eventOnSkill.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWheelRedPoint : MonoBehaviour {
    [SerializeField]
    private Image imgRedPoint;

	// Use this for initialization
	void Start () {
        WheelSkillManager.eventOnSkill += OnSkill;
        OnSkill(Singleton<WheelSkillManager>.instance.curSkill);
	}

    void OnDestroy() {
        WheelSkillManager.eventOnSkill -= OnSkill;
    }

    /// <summary>
    /// Any non-null skill hides the point, and an unassigned image is skipped.
    /// </summary>
    void OnSkill(ModelPassiveSkillWheel m) {
        if (imgRedPoint)
            imgRedPoint.enabled = m == null;
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
