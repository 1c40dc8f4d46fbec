/*
 * Fills one versus-skill row from a ModelVersusSkill: name, icon, level, description and upgrade
 * gain, and chooses which of the full-level and not-full-level objects is active. Every widget is
 * optional and skipped when unassigned, and a null model leaves the row unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVersusSkillItem : MonoBehaviour {
    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Text txtLevel;

    [SerializeField]
    private Text txtDesc;
    [SerializeField]
    private bool isDescUpgrade = false;

    [SerializeField]
    private Text txtUpgradeAdd;

    [SerializeField]
    private Image imgIcon;

    [SerializeField]
    private GameObject goFullLevel;
    [SerializeField]
    private GameObject goNotFullLevel;

	// Use this for initialization
	void Start () {
	    
	}

    public void Refresh(ModelVersusSkill model)
    {
        if (model == null)
            return;
        if (txtDesc)
        {
            txtDesc.text = model.Desc;
            // When isDescUpgrade is set and an upgrade is available, the gain is appended to the
            // description as a green arrow and percent.
            if (isDescUpgrade && model.CanUpgrade()) {
                txtDesc.text += "(<color=#1CFF43FF>↑" + model.UpgradeValue + "%</color>)";
            }
        }
        // Level 0 is displayed as Lv 1.
        if (txtLevel)
            txtLevel.text = "Lv " + (model.level == 0? 1: model.level);

        if (txtUpgradeAdd)
        {
            // At max level the gain text is hidden. Otherwise it shows the value as a percent with
            // a plus only when positive: 5 gives "+5%" and 0 gives "0%".
            if (model.IsMaxLevel) {
                SetUpgradeTextActive(false);
            } else {
                SetUpgradeTextActive(true);
                txtUpgradeAdd.text = model.UpgradeValue + "%";
                if (model.UpgradeValue > 0)
                    txtUpgradeAdd.text = "+" + txtUpgradeAdd.text;
            }
        }

        if (goFullLevel)
            goFullLevel.SetActive(model.IsMaxLevel);
        if (goNotFullLevel)
            goNotFullLevel.SetActive(!model.IsMaxLevel);

        if (imgIcon)
            imgIcon.sprite = model.modelSkill.sprIcon;

        if (txtName)
            txtName.text = model.Name;
    }

    public void SetUpgradeTextActive(bool isAct) {
        if (txtUpgradeAdd)
            txtUpgradeAdd.gameObject.SetActive(isAct);
    }

    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
}
