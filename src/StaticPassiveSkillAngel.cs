/*
 * Loads the angel skill table into models and keeps a weight array aligned with them, so index i
 * of allSkill, rares and allID is the same entry.
 */
using UnityEngine;

public class StaticPassiveSkillAngel : StaticJson<StaticPassiveSkillAngel> {

    public ModelPassiveSkillAngel[] allSkill;
    public float[] rares;

    protected override void ReadData() {
        base.ReadData();
        allSkill = new ModelPassiveSkillAngel[allID.Length];
        rares = new float[allID.Length];
        for(int i = 0; i < allID.Length; i++) {
            allSkill[i] = new ModelPassiveSkillAngel(allID[i]);
            rares[i] = allSkill[i].rare;
        }
    }

    /// <summary>
    /// Weighted random pick: the index KMTools.Odds returns for the rares weights selects the
    /// entry.
    /// </summary>
    public ModelPassiveSkillAngel GetDropAngel() {
        return allSkill[KMTools.Odds(rares)];
    }
    /// <summary>
    /// Rerolls until the result is a different object from remove.
    /// </summary>
    public ModelPassiveSkillAngel GetDropAngel(ModelPassiveSkillAngel remove) {
        ModelPassiveSkillAngel angel = GetDropAngel();
        if(remove == angel) {
            return GetDropAngel(remove);
        }
        return angel;
    }

    /// <summary>
    /// Looks up by position, returning null at or past the end.
    /// </summary>
    public ModelPassiveSkillAngel GetSkill(int index) {
        if(index < allID.Length) {
            return allSkill[index];
        }
        return null;
    }

    /// <summary>
    /// Linear search by templateID; null when absent.
    /// </summary>
    public ModelPassiveSkillAngel GetSkillById(int id) {
        for(int i = 0; i < allSkill.Length; i++) {
            if(allSkill[i].templateID == id) {
                return allSkill[i];
            }
        }
        return null;
    }
}
