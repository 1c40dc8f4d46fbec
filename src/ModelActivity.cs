/*
 * Wraps one row of the sign-in activity table and classifies its reward by rewardId range. IDs
 * 700001–700998 are passive skills and IDs 110001–110098 are roles. Other IDs are currencies or
 * roles shown by icon. The constructor builds a ModelPassiveSkill only for skill rewards, so
 * modelSkill is null in every other case. GetSpr and GetDesc therefore test IsSkillAward before
 * they touch modelSkill.
 */
using UnityEngine;

public class ModelActivity : ModelBase<StaticActivity>
{
    public ModelPassiveSkill modelSkill;


    #region 构造
    public ModelActivity(int id) : base()
    {
        // The template must be set first, because rewardId, rewardNum and iconName all read from
        // it.
        SetTemplateID(id);
        if (IsSkillAward())
        {
            modelSkill = new ModelPassiveSkill(rewardId, rewardNum);
            modelSkill.SetIconRes(iconName);
        }
    }
    #endregion

    #region 属性
    /// <summary>
    /// The template ID doubles as the day number: SignData compares it with the count of signed
    /// days, so table IDs are read as days 1, 2, 3 in order.
    /// </summary>
    public int indexDay { get { return templateID; } }
    public int rewardId { get { return GetInt("rewardId"); } }
    public int rewardNum { get { return GetInt("rewardNum"); } }
    string iconName { get { return GetStr("skillIcon"); } }
    #endregion

    #region 方法
    public Sprite GetSpr()
    {
        Sprite spr = null;
        if (IsSkillAward())
        {
            //是技能
            spr = modelSkill.sprIcon;
        }
        else
        {
            // IDs below 100004 get a UI sprite looked up by ID. Any other non-skill ID is looked
            // up as a role, and spr stays null if no role is found.
            if (rewardId < 100004)
            {
                spr = SpriteRes.GetUI(rewardId);
            }
            else
            {
                ModelRole model = ZenveRix.LocalString<RoleData, ED_Role>.instance.GetRole(rewardId);
                if (model != null)
                {
                    spr = model.sprIcon;
                }
                else
                {
                    Debug.Log("role id is null " + rewardId);
                }
            }
        }

        return spr;
    }
    public string GetDesc()
    {
        string desc = string.Empty;

        if (IsSkillAward())
        {
            //是技能
            desc = modelSkill.GetDesc();
        }
        else if (!IsRole())
        {
            // Roles and unlisted IDs keep the empty description.
            switch (rewardId)
            {
                case 100001:
                    {
                        desc = "游戏普通货币";
                        break;
                    }
                case 100002:
                    {
                        desc = "小红花：可以拿来买很多东西";
                        break;
                    }
                case 100003:
                    {
                        desc = "融资币：用来升级角色或者融资条目";
                        break;
                    }
                default:
                    break;
            }
        }
        return desc;
    }
    /// <summary>
    /// 是否是技能
    /// </summary>
    /// <returns></returns>
    public bool IsSkillAward()
    {
        // Both bounds are exclusive, so 700001 through 700998 count as skills.
        return rewardId < 700999 && rewardId > 700000;
    }
    /// <summary>
    /// 是否是奖励角色
    /// </summary>
    /// <returns></returns>
    public bool IsRole()
    {
        return rewardId < 110099 && rewardId > 110000;
    }
    #endregion


}
