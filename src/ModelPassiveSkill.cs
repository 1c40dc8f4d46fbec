/*
 * Wraps one passive-skill template row whose id also serves as the BuffType, and adds a
 * per-instance base value, an optional BasicValue and a stack count. addValue and Value return the
 * stored base multiplied by skillCount, so stacking scales what a BuffModel adds. The description
 * helpers build text from the template's info column and a value, with a sign prefix and a percent
 * sign for data type 1. The icon helpers load a sprite by resource name.
 */
using UnityEngine;

public class ModelPassiveSkill : ModelBase<StaticPassiveSkill> {
    public string skillName { get; private set; }
    /// <summary>
    /// Plain cast of templateID, so template ids and BuffType values share one numbering.
    /// </summary>
    public BuffType buffType { get { return (BuffType) templateID; } }

    private float mAddV;
    /// <summary>
    /// The setter stores the unscaled base and the getter scales it. Base 5 with skillCount 3 reads
    /// 15; AddValue(2) then makes the base 7 and the reading 21.
    /// </summary>
    public float addValue {
        get { return mAddV * skillCount; }
        private set { mAddV = value; }
    }

    BasicValue mValue;
    /// <summary>
    /// With no BasicValue set, a new one is built from the already scaled addValue; otherwise the
    /// stored one is multiplied by skillCount.
    /// </summary>
    public BasicValue Value {
        get {
            if (mValue == null)
                return new BasicValue (addValue);
            return mValue * skillCount;
        }
        private set { mValue = value; }
    }

    public int triggerParm { get; private set; }
    private int mSkillC = 1;
    public int skillCount {
        get { return mSkillC; }
        private set { mSkillC = value; }
    }

    /// <summary>
    /// Given a BuffModel, the skill is removed, changed and re-added, so incremental totals drop
    /// the old Value and add the new one. Without it, any model holding this skill keeps the old
    /// contribution.
    /// </summary>
    public void SetBasicValue (BasicValue v, BuffModel bm = null) {
        if (bm != null)
            bm.RemovePassiveSkill (this);

        Value = v;

        if (bm != null)
            bm.AddPassiveSkill (this);
    }

    public void SetTriggerParm (int i) {
        triggerParm = i;
    }

    public void AddSkillCount () {
        skillCount++;
    }

    public ModelPassiveSkill (int id, float value) {
        Init (id, value);
    }

    /// <summary>
    /// Expects "id|value"; "12|5.5" gives id 12 and base 5.5. float.Parse uses the current
    /// culture's decimal separator, and a missing part or bad number throws.
    /// </summary>
    public ModelPassiveSkill (string str) {
        var sp = str.Split ('|');
        Init (int.Parse (sp[0]), float.Parse (sp[1]));
    }

    /// <summary>
    /// The template id must be set first, because buffType, DataType and Info all read the
    /// template.
    /// </summary>
    public void Init (int id, float value) {
        SetTemplateID (id);
        addValue = value;
    }

    public void SetSkillName (string str) {
        skillName = str;
    }

    public void SetValue (float value) {
        addValue = value;
    }

    public void AddValue (float value) {
        addValue += value;
    }

    #region Basic Get/Set
    public string Info { get { return GetStr ("info"); } }
    public int DataType { get { return GetInt ("datatype"); } }

    public string GetDesc () {
        return GetDesc (addValue);
    }

    /// <summary>
    /// Placeholder text used when the value is 0. One template id replaces the "/n" marker in its
    /// info text in place; all others append " +?%".
    /// </summary>
    public string GetDescHideValue () {
        var info = Info;
        if (templateID == 700003) {
            info = info.Replace ("/n", "?%");
            return info;
        }
        info += " +?%";
        return info;
    }

    public string GetDesc (float value) {
        var info = Info;
        if (templateID == 700003) {
            info = info.Replace ("/n", value.ToString () + "%");
            return info;
        }
        info += GetValueDesc (value);
        return info;
    }

    public string GetValueDesc () {
        return GetValueDesc (addValue);
    }

    /// <summary>
    /// The prefix is " +" by default, " -" for one template id, and a bare space for negative
    /// values, since the number already carries its minus sign. Data type 1 adds "%"; value -3 with
    /// type 1 gives " -3%".
    /// </summary>
    public string GetValueDesc (float value) {
        var append = " +";
        if (templateID == 700032)
            append = " -";
        if (value < 0)
            append = " ";
        if (DataType == 1) {
            var sf = value.ToString () + "%";
            return append + sf;
        }
        return append + value;
    }

    public string GetValueDescDontHasSpace (float value) {
        var append = "+";
        if (templateID == 700032)
            append = "-";
        if (value < 0)
            append = string.Empty;
        if (DataType == 1) {
            var sf = value.ToString () + "%";
            return append + sf;
        }
        return append + value;
    }

    public Sprite sprIcon { get; private set; }
    private string iconRes;

    public void SetIconRes (string res) {
        iconRes = res;
        sprIcon = SpriteRes.GetSkillIcon (iconRes);
        if (sprIcon == null) {
            Debug.Log ("icon is null name " + res);
        }
    }

    public void SetIconToDefault () {
        iconRes = GetStr ("abstracticon");
        sprIcon = SpriteRes.GetSkillIcon (iconRes);
    }

    /// <summary>
    /// Static lookup by raw id, which lets BuffModel and BuffModelManager route GetValue without a
    /// skill instance.
    /// </summary>
    public static int GetValueType (int id) {
        return GetData (id).GetInt ("datatype");
    }
    #endregion

}
