/*
 * Displays one passive skill. Refresh fills the icon, name, description and stack count from a
 * ModelPassiveSkill. Separate setters update the timer text and slider, the lock visuals and the
 * lock text. Direct UI writes check their reference first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillItem : MonoBehaviour {

    [SerializeField]
    Image imgIcon;
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtDesc;
    [SerializeField]
    Text txtSkillCount;
    [SerializeField]
    Image imgLock;
    [SerializeField]
    GameObject goLock;
    [SerializeField]
    Text txtTime;
    [SerializeField]
    Slider sldTime;
    [SerializeField]
    Text txtLock;

    public ModelPassiveSkill model { get; private set; }

    // Use this for initialization
    void Start () {

    }

    /// <summary>
    /// A null model only clears the stored reference and leaves the visible fields as they were. A
    /// zero addValue shows the placeholder description instead of " +0".
    /// </summary>
    public void Refresh (ModelPassiveSkill model) {
        this.model = model;
        if (model != null) {
            if (imgIcon) {
                var sp = model.sprIcon;
                if (sp != null)
                    imgIcon.sprite = sp;
            }
            KMUITools.SetText (txtName, model.skillName);
            if (model.addValue == 0)
                KMUITools.SetText (txtDesc, model.GetDescHideValue ());
            else
                KMUITools.SetText (txtDesc, model.GetDesc ());

            // A count of 1 shows empty text; any other count, such as 3, shows "x3".
            KMUITools.SetText (txtSkillCount, model.skillCount == 1 ? string.Empty : "x" + model.skillCount);
            gameObject.name = "Skill_" + model.templateID;
        }
    }

    public void SetDesc (string desc) {
        if (txtDesc)
            txtDesc.text = desc;
    }

    /// <summary>
    /// The slider gets curTime / maxTime, so 3 of 10 gives 0.3. The text rounds half to even, so
    /// 2.5 shows 2.
    /// </summary>
    public void RefreshTime (float curTime, float maxTime) {
        if (txtTime)
            txtTime.text = Mathf.RoundToInt (curTime).ToString ();
        if (sldTime)
            sldTime.value = curTime / maxTime;
    }

    /// <summary>
    /// Unlike RefreshTime, this shows the raw float without rounding.
    /// </summary>
    public void RefreshTimeToCurTime (float curTime) {
        if (txtTime)
            txtTime.text = curTime.ToString ();
    }

    /// <summary>
    /// The lock image and lock object are toggled together, and each only if it is assigned.
    /// </summary>
    public void SetLock (bool isLock) {
        if (imgLock) {
            imgLock.enabled = isLock;
        }
        if (goLock) {
            goLock.SetActive (isLock);
        }
    }

    public void SetLockText (string txt) {
        if (txtLock)
            txtLock.text = txt;
    }

    #region VALLANOR
    public void KMDebug () {
        Debug.Log (" ---------KMDebug----------", gameObject);
    }

    public void KMEditor () {
        Debug.Log (" ---------KMEditor----------", gameObject);
    }
    #endregion
}
