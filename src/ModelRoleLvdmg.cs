/*
 * Computes a role's charm from the charm table row that shares the role's template id, using the
 * column for the current level. Charm is the plain table value. FinalCharm scales it by summed
 * percentage bonuses and adds flat bonuses, drawing on global buffs, the role's own skill and
 * battle state while a dance battle flow is active. The owning ModelRole pushes level changes
 * through SetLevel and rebinds through Reload.
 */
using UnityEngine;
using ZenveRix;

/// <summary>
/// 角色基础魅力描述, 并非最终魅力加成
/// </summary>
public class ModelRoleLvdmg : ModelBase<StaticRoleLvdmg>
{
    public const int MAXLEVEL = 12;

    private ModelRole modelRole;

    /// <summary>
    /// 角色的等级
    /// </summary>
    private int level = 1;

    public ModelRoleLvdmg(ModelRole m)
    {
        Reload(m);
    }

    /// <summary>
    /// 当前魅力加成至楼层
    /// 考虑该角色的技能考虑完成之后所做的调整是在Manager中应用, 而不是在这里
    /// </summary>
    public int FinalCharm
    {
        get
        {
            // Levels outside 1..12 log an error and give 0 charm.
            if (level < 1 || level > MAXLEVEL)
            {
                Debug.LogError("Level is out of the limit");
                return 0;
            }
            // percent collects fractional multipliers and percentPlus collects flat points; for
            // example, base 100 with percent 0.25 becomes 125, and a percentPlus of 2.4 is rounded
            // up to 3, giving 128.
            float org = Charm * 1f;
            float percent = 0f;
            float percentPlus = 0f;
            bool isFlow = (BattleFlow.IsFlow(BattleFlowType.DancerBattle));

            ModelPassiveSkill skill = modelRole.modelLvskill.skill;
            float interestAdd = 0f;
            // 敌人需要额外考虑的情况
            if (modelRole.IsEnemy)
            {
                // Enemy bonuses come from server-side values and apply only during a dance battle
                // flow; outside it an enemy keeps its plain charm.
                if (isFlow)
                {
                    percent += LocalString<PVPServerData, ED_ServerData>.instance.GetFloat(ED_ServerData.SkillValue700067);
                    percent += LocalString<PVPServerData, ED_ServerData>.instance.GetFloat(ED_ServerData.SkillValue700101);

                    // A role whose interest matches the current music type gets 0.05, which is
                    // later scaled by the all-roles interest skill if one is active.
                    if (modelRole.interest == Singleton<RhythmFlowCtrl>.instance.modelMusic.MType)
                    {
                        interestAdd += 0.05f;
                    }

                    if (skill.buffType == BuffType.尬舞中订单电话等级的n叠加到该角色魅力值上)
                    {
                        percentPlus += LocalString<PVPServerData, ED_ServerData>.instance.GetInt(ED_ServerData.PlayerLevel) * skill.addValue / 100f;
                    }
                    else if (skill.buffType == BuffType.尬舞中每有一名队友该角色魅力提高n)
                    {
                        // Skill values are percents, so addValue 10 with 4 roles gives
                        // (4-1)*10/100 = 0.3.
                        percent += (LocalString<PVPServerData, ED_ServerData>.instance.roleCount - 1) * skill.addValue / 100f;
                    }
                    else if (skill.buffType == BuffType.尬舞中每有一名敌手该角色魅力提高n)
                    {
                        percent += (LocalString<PVPData, ED_PvpData>.instance.curRoles.Count - 1) * skill.addValue / 100f;
                    }
                    else if (skill.buffType == BuffType.尬舞中我方分数低于对手时该角色魅力)
                    {
                        if (Singleton<PVPTargetManaer>.instance.curScore < Singleton<PVPPlayerManager>.instance.curScore)
                        {
                            percent += (skill.addValue / 100f);
                        }
                    }
                    else if (skill.buffType == BuffType.每个融资奖杯使得魅力)
                    {
                        percent += skill.addValue * LocalString<PVPServerData, ED_ServerData>.instance.GetInt(ED_ServerData.RebornItemCount) / 100f;
                    }

                    // 尬舞中所有角色爱好加成 ----------------------------------
                    ModelPassiveSkill tmpSkill = Singleton<PVPTargetManaer>.instance.GetSkill(BuffType.尬舞中所有角色爱好加成);
                    if (tmpSkill != null)
                    {
                        // Example: an addValue of 20 turns 0.05 into 0.06.
                        interestAdd *= 1 + tmpSkill.addValue / 100f;
                    }

                    percent += interestAdd;
                }
            }
            else
            {
                // 我方角色需要额外考虑的情况
                percent += BuffModelManager.GetValue(BuffType.所有角色魅力);

                // Player roles always get the global all-roles bonus and the trophy-count skill
                // bonus; the remaining skill effects apply only in a dance battle.
                if (skill.buffType == BuffType.每个融资奖杯使得魅力)
                {
                    percent += skill.addValue * LocalInt<RebornData, ED_RebornData>.instance.buyCount / 100f;
                }
                if (isFlow)
                {
                    percent += BuffModelManager.GetValue(BuffType.尬舞中角色魅力);

                    if (modelRole.interest == Singleton<RhythmFlowCtrl>.instance.modelMusic.MType)
                    {
                        interestAdd += 0.05f;
                    }

                    // 尬舞中处理的主动技能中的魅力计算 -----------------------
                    if (skill.buffType == BuffType.尬舞中订单电话等级的n叠加到该角色魅力值上)
                    {
                        percentPlus += LocalString<HeroData, E_HeroAttribute>.instance.Level * skill.addValue / 100f;
                    }
                    else if (skill.buffType == BuffType.尬舞中每有一名队友该角色魅力提高n)
                    {
                        percent += (LocalString<PVPData, ED_PvpData>.instance.curRoles.Count - 1) * skill.addValue / 100f;
                    }
                    else if (skill.buffType == BuffType.尬舞中每有一名敌手该角色魅力提高n)
                    {
                        percent += (LocalString<PVPServerData, ED_ServerData>.instance.roleCount - 1) * skill.addValue / 100f;
                    }
                    else if (skill.buffType == BuffType.尬舞中我方分数低于对手时该角色魅力 && Singleton<PVPTargetManaer>.instance.curScore > Singleton<PVPPlayerManager>.instance.curScore)
                    {
                        // Here the bonus applies when the opponent's score is higher, the mirror
                        // of the enemy branch.
                        percent += skill.addValue / 100f;
                    }

                    // 尬舞中所有角色爱好加成 ----------------------------------
                    ModelPassiveSkill tmpSkill = Singleton<PVPPlayerManager>.instance.GetSkill(BuffType.尬舞中所有角色爱好加成);
                    if (tmpSkill != null)
                    {
                        interestAdd *= 1 + tmpSkill.addValue / 100f;
                    }

                    percent += interestAdd;
                }
            }

            // Multiplying only when percent is non-zero leaves the base untouched; CeilToInt
            // rounds fractions up, so 100.2 becomes 101.
            if (percent != 0)
            {
                org *= 1 + percent;
            }
            int value = Mathf.CeilToInt(percentPlus);

            return Mathf.CeilToInt(org) + value;
        }
    }

    /// <summary>
    /// 该角色基础魅力
    /// </summary>
    public int Charm
    {
        get
        {
            return GetInt("lv" + level);
        }
    }

    /// <summary>
    /// 下级可提升魅力差值
    /// </summary>
    public int GetCharmAdd()
    {
        // Example: a lv2 charm of 100 and a lv3 charm of 120 give 20 at level 2.
        return GetInt("lv" + (level + 1)) - Charm;
    }

    public void Reload(ModelRole m)
    {
        modelRole = m;
        SetTemplateID(modelRole.templateID);
        SetLevel(modelRole.level);
    }

    public void SetLevel(int lv)
    {
        level = lv;
    }
}
