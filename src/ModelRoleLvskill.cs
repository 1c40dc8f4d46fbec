/*
 * Binds a role to one passive skill. Its id, and an optional parameter after '|', come from the
 * skillid column, and its value comes from the column for the current level. Player roles register
 * the skill in the static Role_Buffs model while they sit on an unlocked floor and remove it
 * otherwise; dance skills and enemies never register. Gold-reward skills also derive a base amount
 * from the drop for the current level number and recompute it when that number changes.
 */
using UnityEngine;
using ZenveRix;

/// <summary>
/// 角色技能
/// </summary>
public class ModelRoleLvskill : ModelBase<StaticRoleLvskill>
{
    /// <summary>
    /// Shared by all roles, so every player role's active global skill lives in one registry.
    /// </summary>
    public static BuffModel buffModel = new BuffModel("Role_Buffs");

    private int level = 0;

    private ModelRole modelRole;

    public ModelRoleLvskill(ModelRole role)
    {
        modelRole = role;

        SetTemplateID(role.templateID);

        Reload(role);

        string strSkillMain = GetStr("skillid");
        int skillId = 0;
        // Only the id part decides whether this is a dance skill; for example, 123|4 uses 123.
        if (strSkillMain.Contains("|"))
        {
            string[] skills = strSkillMain.Split('|');
            skillId = int.Parse(skills[0]);
        }
        else
        {
            skillId = int.Parse(strSkillMain);
        }
        isDanceSkill = StaticPassiveSkill.IsDanceSkill(skillId);

        // Enemies skip the gold-base setup and registration; their skill is only valued by level.
        if (!modelRole.IsEnemy)
        {
            InitSkill(LevelData.GetLevelNum());
            CheckSkill();
        }
    }

    /// <summary>
    /// 技能描述
    /// </summary>
    public string Info
    {
        get
        {
            return GetStr("info");
        }
    }


    /// <summary>
    /// 技能当前对象
    /// </summary>
    public ModelPassiveSkill skill { get; private set; }

    /// <summary>
    /// 是否是尬舞技能
    /// </summary>
    public bool isDanceSkill { get; private set; }

    /// <summary>
    /// 技能数值
    /// </summary>
    private float skillValue
    {
        get
        {
            return GetFloat("lv" + level);
        }
    }

    /// <summary>
    /// 技能携带参数
    /// </summary>
    public int skillParm { get; private set; }

    public void Reload(ModelRole role)
    {
        level = role.level;
        string strSkillMain = GetStr("skillid");
        int skillId = 0;
        if (strSkillMain.Contains("|"))
        {
            string[] skills = strSkillMain.Split('|');
            skillId = int.Parse(skills[0]);
            // Without a '|', skillParm keeps its earlier value.
            skillParm = int.Parse(skills[1]);
        }
        else
        {
            skillId = int.Parse(strSkillMain);
        }

        // The skill object is created once; later reloads keep its id and only refresh its value
        // and parameter.
        if (skill == null)
        {
            skill = new ModelPassiveSkill(skillId, skillValue);
        }
        else
        {
            skill.SetValue(skillValue);
        }
        skill.SetTriggerParm(skillParm);
    }

    /// <summary>
    /// 一开始初始化需要考虑的因素
    /// </summary>
    private void InitSkill(int levelNum)
    {
        bool isNeedSetBasic = true;
        BasicValue value = null;
        switch (skill.buffType)
        {
            case BuffType.超级订单时找到突破口时获得n金币:
                // Example: a drop of 500 with skill value 20 gives a base of 100; results below 1
                // are raised to 1.
                value = ModelEnemy.GetBossDropDontCalc(levelNum);
                value = value * (skillValue / 100);
                // Each instance taking this path subscribes to the static level event, so
                // CheckLevelNum can recompute the base.
                LocalInt<LevelData, E_LevelData>.eventOnValue += CheckLevelNum;

                break;
            case BuffType.楼层每产出一次获得n金币:
            case BuffType.掉落现金:
            case BuffType.尬舞中每输掉一场比赛会获得金币:
                value = ModelEnemy.GetNormalDrop(levelNum);
                value = value * (skillValue / 100);
                LocalInt<LevelData, E_LevelData>.eventOnValue += CheckLevelNum;
                break;
            default:
                isNeedSetBasic = false;
                break;
        }
        if (isNeedSetBasic)
        {
            if (value < 1)
            {
                value = new BasicValue(1);
            }
            skill.SetBasicValue(value, null);
        }
    }

    /// <summary>
    /// 检查等级信息
    /// </summary>
    private void CheckLevelNum(E_LevelData e, int levelNum)
    {
        // Only changes of the current level number matter; other LevelData values are ignored.
        if (e == E_LevelData.CurLevel)
        {
            BasicValue value = null;
            switch (skill.buffType)
            {
                case BuffType.超级订单时找到突破口时获得n金币:
                    value = ModelEnemy.GetBossDropDontCalc(levelNum);
                    value = value * (skillValue / 100);
                    if (value < 1)
                    {
                        value = new BasicValue(1);
                    }
                    skill.SetBasicValue(value, null);

                    break;
                case BuffType.楼层每产出一次获得n金币:
                case BuffType.掉落现金:
                case BuffType.尬舞中每输掉一场比赛会获得金币:
                    value = ModelEnemy.GetNormalDrop(levelNum);
                    value = value * (skillValue / 100);
                    if (value < 1)
                    {
                        value = new BasicValue(1);
                    }
                    skill.SetBasicValue(value, null);
                    break;
                default:

                    break;
            }
        }
    }

    /// <summary>
    /// 技能描述
    /// </summary>
    public string GetDesc()
    {
        string desc = GetStr("info");
        // Each 'n' in the info text is replaced by the skill value.
        return desc.Replace("n", skill.Value.ToString());
    }

    /// <summary>
    /// 技能升级加成
    /// </summary>
    public string GetDescAndAddUpgradeValue()
    {
        string desc = GetStr("info");
        string addStr = "(<color=#1CFF43FF>" + GetValueAdd() + "</color>)";
        // With a '%' in the text the green increase goes after it; otherwise it follows the number
        // directly.
        bool hasPercent = desc.Contains("%");
        if (hasPercent)
        {
            desc = desc.Replace("n", skill.Value.ToString());
            return desc.Replace("%", "%" + addStr);
        }
        return desc.Replace("n", skill.Value + addStr);
    }

    public string GetValueAdd()
    {
        // The increase is the next level's column minus the current value.
        return skill.GetValueDescDontHasSpace(GetFloat("lv" + (level + 1)) - skill.addValue);
    }

    public void SetLevel(int lv)
    {
        level = lv;
        if (modelRole.IsEnemy)
        {
            skill.SetValue(skillValue);
        }
        else
        {
            // A registered skill is removed and re-added around SetValue, so the registry holds it
            // with the new value.
            bool hasData = buffModel.ContainSkill(skill);
            if (hasData)
            {
                buffModel.RemovePassiveSkill(skill);
            }
            skill.SetValue(skillValue);
            if (hasData)
            {
                buffModel.AddPassiveSkill(skill);
            }
        }
        // The gold base depends on the skill value, so it is recomputed for the new level.
        CheckLevelNum(E_LevelData.CurLevel, LevelData.GetLevelNum());
    }

    /// <summary>
    /// 检查技能是否生效
    /// 所处的楼层是否已解锁
    /// 改变角色等级时应该检查技能
    /// 角色位置移动时应该检查技能
    /// </summary>
    public void CheckSkill()
    {
        if (!modelRole.IsEnemy && !isDanceSkill)
        {
            SetGlobalSkill(modelRole.IsEnableSkill());
        }
    }

    // 全局生效的技能
    private void SetGlobalSkill(bool isEnable)
    {
        if (isDanceSkill)
        {
            return;
        }
        bool hasData = buffModel.ContainSkill(skill);
        if (isEnable)
        {
            // Adding only when absent keeps one entry per skill; the 当前楼房产能 skill then records the
            // building index of the role's floor as its trigger parameter.
            if (!hasData)
            {
                buffModel.AddPassiveSkill(skill);
                if (skill.buffType == BuffType.当前楼房产能)
                {
                    skill.SetTriggerParm(LocalString<FloorData, E_Floor>.instance.GetBuildIndex(modelRole.modelFloor));
                }
            }
        }
        else if (hasData)
        {
            buffModel.RemovePassiveSkill(skill);
        }
    }
}
