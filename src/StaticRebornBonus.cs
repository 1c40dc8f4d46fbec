/*
 * Rows of reborn bonuses; each ModelRebornBonus wraps one row and owns a passive skill built from
 * its Skillid column and the saved value.
 */
using UnityEngine;

public class StaticRebornBonus : StaticJson<StaticRebornBonus>
{

}

public class ModelRebornBonus : ModelBase<StaticRebornBonus>
{
    private ED_RebornData edStep;

    public ModelRebornBonus(int id, int value)
    {
        SetTemplateID(id);
        skill = new ModelPassiveSkill(skillId, value);

        // An iconres of "0" selects the default icon.
        if (iconres != "0")
        {
            skill.SetIconRes(iconres);
        }
        else
        {
            skill.SetIconToDefault();
        }
    }
    private int skillId
    {
        get { return GetInt("Skillid"); }
    }
    private string iconres
    {
        get { return GetStr("iconres"); }
    }
    public bool IsRefresh
    {
        get { return GetInt("isRefresh") != 0; }
    }
    public bool IsShow
    {
        get { return GetInt("isShow") != 0; }
    }
    public ModelPassiveSkill skill
    { get; private set; }

    /// <summary>
    /// Used by ExternalLoad to update the existing skill in place.
    /// </summary>
    public void Reload(int value)
    {
        skill.SetValue(value);
    }

    public int GetValue(int index)
    {
        // Step 0 means no bonus and gives 0; otherwise column Value(step) is read, for example
        // step 2 reads Value2.
        if(index == 0)
        {
            return 0;
        }
        return GetInt("Value"+index);
    }

    public string GetCurAddDesc(int step)
    {
        return skill.GetDesc(GetValue(step));
    }
}
