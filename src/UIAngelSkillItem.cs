/*
 * Fills one angel skill list entry with the skill's icon and description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class  UIAngelSkillItem : MonoBehaviour {

    [SerializeField]
    Image imgIcon;
    [SerializeField]
    Text txtDesc;

    public ModelPassiveSkillAngel model;

    void Start() {

    }

    /// <summary>
    /// A null skill leaves the entry unchanged. The icon comes from a freshly built
    /// ModelPassiveSkill and the text from Info, so it shows the current gold drop.
    /// </summary>
    public void Refresh(ModelPassiveSkillAngel skill) {
        if(skill == null) {
            return;
        }
        model = skill;
        if(imgIcon) {
            imgIcon.sprite = skill.GetSkill().sprIcon;
        }
        KMUITools.SetText(txtDesc, skill.Info);
    }

    #region GM
    public void KMDebug() {
        Debug.Log(" ---------KMDebug----------", gameObject);

    }

    public void KMEditor() {
        Debug.Log(" ---------KMEditor----------", gameObject);

    }
    #endregion

}
