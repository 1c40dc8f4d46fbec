/*
 * Wraps one row of the dance role table. It holds the dance type and its counter type with their
 * cd resource names, two passive skills built from the skill1 and skill2 columns, and three action
 * names whose animation clips GetClips gathers. Unlock state comes from role action data.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

/// <summary>
/// 尬舞角色表模型类
/// </summary>
public class ModelRoleDance : ModelBase<StaticRoleDance>
{
    /// <summary>
    /// 尬舞类型
    /// </summary>
    public int dType
    {
        get
        {
            return GetInt("class");
        }
    }

    public ModelPassiveSkill skill01;
    public ModelPassiveSkill skill02;

    public int deType
    {
        get
        {
            return GetInt("declass");
        }
    }

    public string CdRes
    {
        get
        {
            // Example: class 2 gives the resource name cd_2.
            return "cd_" + dType;
        }
    }

    public string DeCdRes
    {
        get
        {
            return "cd_" + deType;
        }
    }

    public string skillDesc01
    {
        get
        {
            return skill01.GetDesc();
        }
    }

    public string skillDesc02
    {
        get
        {
            return skill02.GetDesc();
        }
    }

    public string strFrom
    {
        get
        {
            return GetStr("from");
        }
    }

    public string strDesc
    {
        get
        {
            return GetStr("info");
        }
    }

    public ModelRoleDance(int id)
    {
        SetTemplateID(id);
        skill01 = new ModelPassiveSkill(GetStr("skill1"));
        skill02 = new ModelPassiveSkill(GetStr("skill2"));

        // The actions array is created by its field initializer before this constructor body runs,
        // so the three slots exist here.
        actions[0] = GetStr("action");
        actions[1] = GetStr("action2");
        actions[2] = GetStr("action3");
    }

    /// <summary>
    /// 动作列表
    /// </summary>
    public string[] actions = new string[3];

    /// <summary>
    /// 角色和贴图图片资源
    /// </summary>
    public string Iconres
    {
        get
        {
            return GetStr("res");
        }
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name
    {
        get
        {
            return GetStr("name");
        }
    }

    /// <summary>
    /// 是否已经解锁
    /// </summary>
    /// <returns></returns>
    public bool IsUnlock()
    {
        return ZenveRix.LocalListInt<RoleActionData, ED_RoleAction>.instance.IsUnlock(this);
    }

    public List<AnimationClip> GetClips()
    {
        List<AnimationClip> anims = new List<AnimationClip>();

        // Clips of all three actions are appended in order into one list, each action name looked
        // up in ResDancerAnim.
        for (int i = 0; i < 3; i++)
        {
            KMTools.AddRange<AnimationClip>(anims, ZenveRix.ResourcesInstance<ResDancerAnim>.instance.GetAnims(actions[i]).clips);
        }
        return anims;
    }
}
