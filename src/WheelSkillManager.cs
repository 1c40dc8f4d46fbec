/*
 * Tracks at most one active wheel passive skill and its countdown. The skill id, start time and
 * granted duration are persisted through LocalString, so the skill survives a restart. Setting
 * curSkill swaps the skill inside the shared static buffModel and raises eventOnSkill. Setting
 * wheelTime raises eventOnWheelTime. Init restores a saved skill, each TimeManager tick recomputes
 * the remaining time from the saved start time and clears the skill at zero, and rebirth resets
 * everything.
 */
using UnityEngine;
using ZenveRix;

/// <summary>
/// 技能转盘管理
/// </summary>
public class WheelSkillManager : Singleton<WheelSkillManager>
{
    /// <summary>
    /// 技能变更事件
    /// </summary>
    public static DelWheelSkill eventOnSkill;

    /// <summary>
    /// 时间变更事件
    /// </summary>
    public static DelOnInt eventOnWheelTime;

    public delegate void DelWheelSkill(ModelPassiveSkillWheel s);

    public delegate void DelOnInt(int t);

    private ModelPassiveSkillWheel mSkill;

    /// <summary>
    /// 当前生效技能
    /// </summary>
    public ModelPassiveSkillWheel curSkill
    {
        get
        {
            return mSkill;
        }
        private set
        {
            // The old skill is removed before the new one is added, so buffModel holds at most one
            // wheel skill. Reassigning the same skill removes it and then adds it back.
            if (mSkill != null)
            {
                buffModel.RemovePassiveSkill(mSkill.skill);
            }

            mSkill = value;

            if (mSkill != null)
            {
                buffModel.AddPassiveSkill(mSkill.skill);
            }

            if (eventOnSkill != null)
            {
                eventOnSkill(mSkill);
            }

            // Only clearing writes WheelId here, as 0. GetSkill writes the real id, so after a
            // clear Init finds 0 and restores nothing.
            if (null == curSkill)
                LocalString<HeroData, E_HeroAttribute>.instance.SetData(
            E_HeroAttribute.WheelId, 0.ToString());
        }
    }

    private int mTime;

    public int wheelTime
    {
        get
        {
            return mTime;
        }
        private set
        {
            mTime = value;

            if (eventOnWheelTime != null)
            {
                eventOnWheelTime(value);
            }
        }
    }

    protected override void Init()
    {
        base.Init();

        // Restoring sets only the skill. wheelTime stays 0 until the next TimeCount or Refresh
        // recomputes it.
        int id = LocalString<HeroData, E_HeroAttribute>.instance.GetInt(E_HeroAttribute.WheelId);
        if (id != 0)
        {
            ModelPassiveSkillWheel m = StaticJson<StaticPassiveSkillWheel>.Instance().GetWheelSkill(id);
            curSkill = m;
        }
    }

    void Start()
    {
        TimeManager.eventOnTimming += TimeCount;
        BuffModelManager.eventOnValue += OnBuffChange;
        RebornManager.eventOnReborn += Reborn;
    }

    void OnDestroy()
    {
        TimeManager.eventOnTimming -= TimeCount;
        BuffModelManager.eventOnValue -= OnBuffChange;
        RebornManager.eventOnReborn -= Reborn;

        buffModel.ClearSkills();
    }

    private void Reborn()
    {
        curSkill = null;
        // The setter has already saved WheelId as 0. Zeroing the saved duration as well leaves no
        // stale countdown behind.
        wheelTime = 0;
        LocalString<HeroData, E_HeroAttribute>.instance.SetData(
            E_HeroAttribute.WheelSkillTime, "0");
    }

    /// <summary>
    /// 刷新;
    /// </summary>
    public void Refresh()
    {
        // Recomputes immediately instead of waiting for the next tick. TimeCount ignores its
        // argument.
        TimeCount(0f);
    }

    /// <summary>
    /// BUFF 变更
    /// </summary>
    private void OnBuffChange(BuffType tp, float f, BasicValue v)
    {
        if (tp == BuffType.转盘提升的产能)
        {
            // A change to the capacity buff makes the static skill data rebuild its values.
            StaticJson<StaticPassiveSkillWheel>.Instance().RefreshAllSkills();
        }
    }

    /// <summary>
    /// 时间计数
    /// </summary>
    /// <param name="f">时间</param>
    private void TimeCount(float f)
    {
        if (curSkill != null)
        {
            // The remaining time is the saved duration minus the seconds elapsed since the saved
            // start. For example, a 600 s duration started 650 s ago gives -50, so the skill is
            // cleared.
            int totalTime = (int)TimeManager.GetDiffTimeSecond(
                LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.WheelStartTime));

            wheelTime = LocalString<HeroData, E_HeroAttribute>.instance.GetInt(E_HeroAttribute.WheelSkillTime)
                - totalTime;

            if (wheelTime <= 0)
            {
                curSkill = null;
            }
        }
    }

    #region 转盘

    /// <summary>
    /// 获取技能
    /// </summary>
    /// <param name="resName">转盘中资源名称</param>
    public ModelPassiveSkillWheel GetSkill(string resName)
    {
        ModelPassiveSkillWheel skill = StaticJson<StaticPassiveSkillWheel>.Instance().GetWheelSkill(resName);
        
        curSkill = skill;
        // The base duration is scaled by the duration buff and truncated. For example, 300 s with
        // a 0.2 buff gives 360 s.
        int time = (int)(mSkill.time * (1f + BuffModelManager.GetValue(BuffType.转盘持续时间)));
        wheelTime = time;
        // The id, the current time as the start, and the scaled duration are saved together.
        // TimeCount and Init depend on all three.
        LocalString<HeroData, E_HeroAttribute>.instance.SetData(
            E_HeroAttribute.WheelId, skill.templateID.ToString());
        LocalString<HeroData, E_HeroAttribute>.instance.SetData(
            E_HeroAttribute.WheelStartTime, TimeManager.GetCurTime().ToString());
        LocalString<HeroData, E_HeroAttribute>.instance.SetData(
            E_HeroAttribute.WheelSkillTime, wheelTime.ToString());
        LocalString<HeroData, E_HeroAttribute>.instance.SaveData();

        return skill;
    }

    /// <summary>
    /// 技能是否生效中
    /// </summary>
    public bool IsUse()
    {
        return curSkill != null;
    }

    /// <summary>
    /// 增加技能时间
    /// </summary>
    /// <param name="time">增加技能时间</param>
    public void AddTime(int time)
    {
        if (curSkill != null)
        {
            // Both the in-memory value and the saved duration grow. Without the saved increase,
            // the next tick's recomputation would discard the extension.
            wheelTime += time;
            LocalString<HeroData, E_HeroAttribute>.instance.AddInt(E_HeroAttribute.WheelSkillTime, time);
        }
    }

    #endregion

    #region 模型

    /// <summary>
    /// Static, so it is shared by every instance and cleared in OnDestroy.
    /// </summary>
    public static BuffModel buffModel = new BuffModel("WheelBuff");

    #endregion

    #region Debug

    /// <summary>
    /// 运行测试
    /// </summary>
    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", this.gameObject);
    }

    /// <summary>
    /// 编辑测试
    /// </summary>
    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", this.gameObject);
    }

    #endregion
}
