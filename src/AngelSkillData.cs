/*
 * Keeps angel skill bonuses as an id-to-value dictionary that is parsed from and written back to
 * the persisted details string, in the form "id,value|id,value". AddSkill stacks values on an
 * existing id, and SaveData re-serialises the dictionary before the base save.
 */
using UnityEngine;
using System.Collections.Generic;

public class AngelSkillData : ZenveRix.LocalString<AngelSkillData, ED_AngelData> {

    public Dictionary<int, float> dictSkills = new Dictionary<int, float>();

    public override void LoadData() {
        base.LoadData();

        InitSkills();
    }

    void InitSkills() {
        string str = GetData(ED_AngelData.details);
        if (!string.IsNullOrEmpty(str)) {
            string[] sArray = str.Split('|');
            for (int i = 0; i < sArray.Length; i++) {
                string[] ns = sArray[i].Split(',');
                // Add throws on a repeated id, which is why ExternalLoad clears the dictionary
                // before reparsing.
                dictSkills.Add(int.Parse(ns[0]), float.Parse(ns[1]));
            }
        }
    }

    public override void ExternalLoad(string jsonText) {
        base.ExternalLoad(jsonText);
        dictSkills.Clear();
        InitSkills();
    }

    public void AddSkill( int id,float value ) {
        if (dictSkills.ContainsKey(id)) {
            dictSkills[id] += value;
        } else {
            dictSkills.Add(id, value);
        }
    }

    public override string SaveData() {

        if (dictSkills.Count > 0) {
            string str = string.Empty;
            int count = -1;
            foreach ( var item in dictSkills) {
                str += item.Key + "," + item.Value ;
                count++;

                // count equals the index of the entry just appended, so the separator is skipped
                // after the last one; two entries give "3,1.5|7,2".
                if (count + 1 != dictSkills.Count) {
                    str += "|";
                }
            }


            SetData(ED_AngelData.details, str);
        } else {
            SetData(ED_AngelData.details, string.Empty);
        }

        return base.SaveData();
    }

    public void ClearSkill() {
        dictSkills.Clear();
        SaveData();
    }

    public override void ClearData() {
        base.ClearData();
        dictSkills.Clear();
    }

}
