/*
 * Holds static, process-wide totals of passive-skill bonuses, fed by the calls BuffModel forwards
 * after updating its own totals. Every constructed BuffModel is listed in listBuff, which only the
 * editor printout reads. Percent-type skills go to a percent table; the others go to a flat-number
 * table plus a BasicValue table. Each change is applied as a delta, and eventOnValue is then
 * raised with that delta so listeners can react. An instance already counted is rejected, so a
 * skill held by several BuffModels adds here only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffModelManager : MonoBehaviour {

    /// <summary>
    /// Filled by BuffModel constructors; nothing here removes entries.
    /// </summary>
    static List<BuffModel> listBuff = new List<BuffModel> ();

    static Dictionary<BuffType, float> dictPercent = new Dictionary<BuffType, float> ();
    static Dictionary<BuffType, float> dictNumber = new Dictionary<BuffType, float> ();

    /// <summary> 值如果大于对方的防御值就计算basic </summary>
    public static Dictionary<BuffType, BasicValue> dictBasicValue = new Dictionary<BuffType, BasicValue> ();

    /// <summary>
    /// value is the signed change just applied, not the new total; bv is a zero BasicValue for
    /// percent changes.
    /// </summary>
    public delegate void OnValueChange (BuffType tp, float value, BasicValue bv);

    /// <summary>
    /// Raised synchronously after the table is updated, so a listener calling GetValue already sees
    /// the new total.
    /// </summary>
    public static OnValueChange eventOnValue;

    static List<ModelPassiveSkill> curSkills = new List<ModelPassiveSkill> ();

    public static void AddBuffModel (BuffModel bm) {
        listBuff.Add (bm);
    }

    public static void AddPassiveSkill (ModelPassiveSkill model) {
        if (!curSkills.Contains (model))
            curSkills.Add (model);
        else {
            Debug.LogError ("已经包含了此技能 already included this skill ! " + model.templateID);
            return;
        }

        if (model.DataType == 1) {
            AddPercent (model.buffType, model.addValue);
        } else {
            AddNumber (model.buffType, model.addValue, model.Value);
        }
    }

    public static void RemovePassiveSkill (ModelPassiveSkill model) {
        if (curSkills.Contains (model))
            curSkills.Remove (model);
        else {
            Debug.LogError ("没有找到此技能  not find this skill ! " + model.templateID);
            return;
        }

        if (model.DataType == 1) {
            AddPercent (model.buffType, -model.addValue);
        } else {
            AddNumber (model.buffType, -model.addValue, -model.Value);
        }
    }

    /// <summary>
    /// Unlike the BuffModel version, this logs for unknown skills. It leaves the skill's stored
    /// value alone, because BuffModel changes that itself.
    /// </summary>
    public static void AddValueToPassiveSkill (ModelPassiveSkill model, float addValue) {
        if (curSkills.Contains (model)) {
            if (model.DataType == 1) {
                AddPercent (model.buffType, addValue);
            } else {
                AddNumber (model.buffType, addValue, new BasicValue (0));
            }
        } else {
            Debug.LogError ("不包括此技能");
        }
    }

    /// <summary>
    /// Same routing as BuffModel.GetValue: data type 1 returns the percent total divided by 100,
    /// others the flat total, and missing entries give 0.
    /// </summary>
    public static float GetValue (BuffType tp) {
        var i = (int) tp;
        if (ModelPassiveSkill.GetValueType (i) == 1)
            return GetPercent (tp);
        return GetNumber (tp);
    }

    public static BasicValue GetBasicValue (BuffType tp) {
        if (dictBasicValue.ContainsKey (tp))
            return dictBasicValue[tp];
        return new BasicValue (0);
    }

    /// <summary>
    /// The event carries the percent delta with a zero BasicValue.
    /// </summary>
    static void AddPercent (BuffType tp, float addValue) {
        if (dictPercent.ContainsKey (tp)) {
            dictPercent[tp] += addValue;
        } else {
            dictPercent.Add (tp, addValue);
        }
        if (eventOnValue != null)
            eventOnValue (tp, addValue, new BasicValue (0));
    }

    static void AddNumber (BuffType tp, float value, BasicValue v) {
        if (dictNumber.ContainsKey (tp)) {
            dictNumber[tp] += value;
        } else {
            dictNumber.Add (tp, value);
        }
        if (dictBasicValue.ContainsKey (tp)) {
            dictBasicValue[tp] += v;
        } else {
            dictBasicValue.Add (tp, v);
        }
        if (eventOnValue != null)
            eventOnValue (tp, value, v);
    }

    static float GetPercent (BuffType tp) {
        if (dictPercent.ContainsKey (tp))
            return dictPercent[tp] / 100;
        return 0;
    }

    static float GetNumber (BuffType tp) {
        if (dictNumber.ContainsKey (tp))
            return dictNumber[tp];
        return 0;
    }

    public static bool ContainSkill (ModelPassiveSkill m) {
        return curSkills.Contains (m);
    }

    /// <summary>
    /// Linear search for the first held skill of this BuffType, or null. When several instances
    /// share a type, list order decides which is returned.
    /// </summary>
    public static ModelPassiveSkill GetSkill (BuffType bt) {
        for (int i = 0; i < curSkills.Count; i++) {
            if (bt == curSkills[i].buffType)
                return curSkills[i];
        }
        return null;
    }

    // Use this for initialization
    void Start () {

    }

    /// <summary>
    /// Editor dump of the global totals. Percent values are printed before the divide by 100, so a
    /// stored 15 shows as 15%.
    /// </summary>
    [ContextMenu ("Print Manager Buff")]
    void PrintCurrent () {
        string str = "Number: \n";
        foreach (var item in dictNumber) {
            str += "\t" + (int) item.Key + "  " + item.Key + " : " + item.Value + "\n";
        }
        str += "Percent:  \n";
        foreach (var item in dictPercent) {
            str += "\t" + (int) item.Key + "  " + item.Key + " : " + item.Value + "%\n";
        }
        Debug.Log (str);
    }

    [ContextMenu ("Print All Buff Model Details")]
    void PrintDetail () {
        string str = string.Empty;
        for (int i = 0; i < listBuff.Count; i++) {
            str += listBuff[i].modelName + "\n";
            if (listBuff[i].dictNumber.Count > 0) {
                str += "\tNumber: \n";
                foreach (var item in listBuff[i].dictNumber) {
                    str += "\t" + (int) item.Key + "  " + item.Key + " : " + item.Value + "\n";
                }
            }
            if (listBuff[i].dictPercent.Count > 0) {
                str += "\tPercent:  \n";
                foreach (var item in listBuff[i].dictPercent) {
                    str += "\t" + (int) item.Key + "  " + item.Key + " : " + item.Value + "%\n";
                }
            }
        }
        Debug.Log (str);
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
