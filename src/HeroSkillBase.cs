/*
 * Abstract base for hero active skills. It holds id, rune cost and cooldown fields, counts the
 * countdown down in Tick, and raises the static OnSkillUse event with the id when Use runs. CanUse
 * looks only at the countdown.
 */
using UnityEngine;

public abstract class HeroSkillBase : IHeroSkill {

    public delegate void SkillUse (int id);
    public static event SkillUse OnSkillUse;

    /// <summary> id</summary>
    public int id;
    /// <summary> 名称</summary>
    public string name;
    /// <summary> 说明</summary>
    public string desc;
    /// <summary> 所需符石</summary>
    public int rune;
    /// <summary> 冷却时间</summary>
    public float cd;
    /// <summary>
    /// Seconds left before the skill is usable; nothing in this class sets it above zero.
    /// </summary>
    public float countdown;

    #region 技能状态
    /// <summary> 是否解锁 </summary>
    public bool isUnlock;
    /// <summary> 当前符石数量</summary>
    public int runeCount;
    #endregion

    public virtual string Desc () {
        return string.Empty;
    }
    public virtual void Use () {
        if (OnSkillUse != null)
            OnSkillUse (id);
    }

    public abstract void Init ();

    /// <summary>
    /// The countdown may go below zero by up to one delta; CanUse treats any value at or under 0 as
    /// ready.
    /// </summary>
    public virtual void Tick (float delta) {
        if (countdown > 0) {
            countdown -= delta;
        }
    }

    public virtual bool CanUse () {
        if (countdown <= 0)
            return true;
        return false;
    }

    public virtual void ResetCD () {

    }

}
