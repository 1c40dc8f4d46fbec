/*
 * Keeps one owner's running totals of passive-skill bonuses, keyed by BuffType. Each skill goes by
 * its data type into either a percent table or a flat-number table, and flat skills also add to a
 * BasicValue table. Every instance registers itself with BuffModelManager when constructed. Each
 * add, remove or value change here updates the local totals first and then forwards the same call
 * to the manager. Totals change by deltas: removing a skill subtracts its current addValue and
 * Value. So those must change only through AddValueToPassiveSkill, SetValueToPassiveSkill or
 * SetBasicValue between an add and a remove.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffModel {

    public string modelName = string.Empty;

    public Dictionary<BuffType, float> dictPercent = new Dictionary<BuffType, float> ();
    public Dictionary<BuffType, float> dictNumber = new Dictionary<BuffType, float> ();
    public Dictionary<BuffType, BasicValue> dictBasicValue = new Dictionary<BuffType, BasicValue> ();

    private List<ModelPassiveSkill> curSkills = new List<ModelPassiveSkill> ();

    public BuffModel () {
        BuffModelManager.AddBuffModel (this);
    }

    public BuffModel (string name) {
        modelName = name;
        BuffModelManager.AddBuffModel (this);
    }

    /// <summary> 除去倍率 </summary>
    public float GetValue (BuffType tp) {
        var i = (int) tp;
        if (ModelPassiveSkill.GetValueType (i) == 1)
            return GetPercent (tp);
        return GetNumber (tp);
    }

    /// <summary>
    /// A BuffType that was never added yields a fresh zero BasicValue, so callers never get null.
    /// </summary>
    public BasicValue GetBasicValue (BuffType tp) {
        if (dictBasicValue.ContainsKey (tp))
            return dictBasicValue[tp];
        return new BasicValue (0);
    }

    float GetPercent (BuffType tp) {
        if (dictPercent.ContainsKey (tp))
            return dictPercent[tp] / 100;
        return 0;
    }

    float GetNumber (BuffType tp) {
        if (dictNumber.ContainsKey (tp))
            return dictNumber[tp];
        return 0;
    }

    /// <summary>
    /// Creates the entry on first use. Removals pass a negative value through here, so an entry can
    /// fall back to 0 but is never deleted.
    /// </summary>
    void AddPercent (BuffType tp, float addValue) {
        if (dictPercent.ContainsKey (tp)) {
            dictPercent[tp] += addValue;
        } else {
            dictPercent.Add (tp, addValue);
        }
    }

    /// <summary>
    /// The flat number and the BasicValue for a type always change together, keeping the two tables
    /// keyed alike.
    /// </summary>
    void AddNumber (BuffType tp, float value, BasicValue v) {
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
    }

    /// <summary>
    /// Adding the same instance twice logs an error and changes no totals. The manager is told only
    /// after the local totals are updated.
    /// </summary>
    public void AddPassiveSkill (ModelPassiveSkill model) {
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

        BuffModelManager.AddPassiveSkill (model);
    }

    /// <summary>
    /// Subtracts the skill's current addValue and Value, so it cancels the add only if they are
    /// unchanged since then.
    /// </summary>
    public void RemovePassiveSkill (ModelPassiveSkill model) {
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

        BuffModelManager.RemovePassiveSkill (model);
    }

    /// <summary>
    /// Shifts a held skill's contribution by addValue, then updates the skill's own stored value
    /// and forwards the delta to the manager. For flat skills only the number moves, since a zero
    /// BasicValue is added. Skills not held here are ignored without a log.
    /// </summary>
    public void AddValueToPassiveSkill (ModelPassiveSkill model, float addValue) {
        if (curSkills.Contains (model)) {
            if (model.DataType == 1) {
                AddPercent (model.buffType, addValue);
            } else {
                AddNumber (model.buffType, addValue, new BasicValue (0));
            }

            //改变值
            model.AddValue (addValue);

            BuffModelManager.AddValueToPassiveSkill (model, addValue);
        }
    }

    /// <summary>
    /// Turns an absolute target into a delta: with addValue 10 and value 25, AddValueToPassiveSkill
    /// receives 15.
    /// </summary>
    public void SetValueToPassiveSkill (ModelPassiveSkill model, float value) {
        if (curSkills.Contains (model)) {
            var rawV = model.addValue;
            AddValueToPassiveSkill (model, value - model.addValue);
        }
    }

    public bool ContainSkill (ModelPassiveSkill m) {
        return curSkills.Contains (m);
    }

    /// <summary>
    /// Hands out the live list, so changing it bypasses the totals.
    /// </summary>
    public List<ModelPassiveSkill> GetSkills () {
        return curSkills;
    }

    /// <summary>
    /// Each held skill is first removed from the manager's totals; the local tables are then simply
    /// emptied rather than subtracted.
    /// </summary>
    public void ClearSkills () {
        for (int i = 0; i < curSkills.Count; i++) {
            BuffModelManager.RemovePassiveSkill (curSkills[i]);
        }
        curSkills.Clear ();
        dictBasicValue.Clear ();
        dictNumber.Clear ();
        dictPercent.Clear ();
    }

}
