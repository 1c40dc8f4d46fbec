/*
 * Shows an icon for each timed skill that AngelSkillManager reports. It subscribes to the add,
 * remove and time events in Start, unsubscribes in OnDestroy, and keeps a map from each skill to
 * the UISkillItem showing it. An add refreshes an item and activates parentFsm, a remove hides the
 * item and drops it from the map, and a time tick updates that item's timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISkillIconCtrl : MonoBehaviour {

    [SerializeField]
    GameObject parent;
    [SerializeField]
    UISkillItem prbItem;

    [SerializeField]
    GameObject parentFsm;

    List<UISkillItem> gcSkills = new List<UISkillItem> ();
    Dictionary<ModelPassiveSkill, UISkillItem> curSkills = new Dictionary<ModelPassiveSkill, UISkillItem> ();

    void Start () {
        AngelSkillManager.eventOnAddSkill += OnAddAngelSkill;
        AngelSkillManager.eventOnRemoveSkill += OnRemoveAngelSkill;
        AngelSkillManager.eventOnSkillTime += RefreshSkillTime;
    }

    private void OnDestroy () {
        AngelSkillManager.eventOnAddSkill -= OnAddAngelSkill;
        AngelSkillManager.eventOnRemoveSkill -= OnRemoveAngelSkill;
        AngelSkillManager.eventOnSkillTime -= RefreshSkillTime;
    }

    void OnAddAngelSkill (AngelSkillManager.S_TimeCountSkill s) {
        OnAddSkill (s.skill);
        // Replaces the description set by Refresh with the angel skill's info text; the map entry
        // exists because OnAddSkill has just added it.
        curSkills[s.skill].SetDesc (s.angelSkill.Info);
    }

    void OnRemoveAngelSkill (AngelSkillManager.S_TimeCountSkill s) {
        OnRemoveSkill (s.skill);
    }

    void OnAddSkill (ModelPassiveSkill s) {
        var item = GetSkillItem ();
        item.gameObject.SetActive (true);
        item.Refresh (s);
        // Dictionary.Add throws if this skill is already shown.
        curSkills.Add (s, item);

        if (parentFsm)
            parentFsm.SetActive (true);
    }

    void OnRemoveSkill (ModelPassiveSkill s) {
        if (curSkills.ContainsKey (s)) {
            gcSkills.Add (curSkills[s]);
            curSkills[s].gameObject.SetActive (false);
            curSkills.Remove (s);
        }
    }

    /// <summary>
    /// Ticks for skills not in the map are ignored.
    /// </summary>
    void RefreshSkillTime (ModelPassiveSkill s, float time, float sum) {
        if (curSkills.ContainsKey (s))
            curSkills[s].RefreshTime (time, sum);
    }

    UISkillItem GetSkillItem () {
        return prbItem;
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
