/*
 * Wraps one dance achievement row from StaticAchievementDance, reading its fields by key through
 * GetStr and GetInt. The achievement is met when at least count owned roles are at level lv or
 * higher; CheckUnlock tests this and sets isUnlock.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelAchievementDance : ModelBase<StaticAchievementDance>
{
    public ModelAchievementDance(int id)
    {
        SetTemplateID(id);
    }

    public string Info
    {
        get { return GetStr("info"); }
    }
    /// <summary>
    /// 成绩类型
    /// </summary>
    public int dtype
    {
        get { return GetInt("dtype"); }
    }
    /// <summary>
    /// 需要达到lv的角色数量
    /// </summary>
    int count
    {
        get { return GetInt("count"); }
    }
    /// <summary>
    /// 角色需要达到的等级
    /// </summary>
    int lv
    {
        get { return GetInt("lv"); }
    }

    /// <summary>
    /// 奖励音乐
    /// </summary>
    public int MusicAward
    {
        get { return GetInt("award2"); }
    }
    public int SkinAward
    {
        get { return GetInt("award3"); }
    }

    /// <summary>
    /// 是否解锁
    /// </summary>
    public bool isUnlock { get; private set; }

    /// <summary>
    /// 奖励音乐
    /// </summary>
    public ModelMusic modelMusic
    {
        // Only meaningful when MusicAward is non-zero; the handbook reads it only for achievements
        // in musicAch.
        get { return StaticMusic.Instance().dictModel[MusicAward]; }
    }

    /// <summary>
    /// 检查是否满足
    /// </summary>
    /// <param name="roles"></param>
    /// <returns></returns>
    public bool CheckUnlock(List<ModelRole> roles)
    {
        // Returns as soon as the count is reached, and isUnlock is never set back to false.
        // Example: count 2, lv 5, owned roles at levels 6, 3, 7: c reaches 2 at the third role and
        // it returns true. An empty list returns false.
        int c = 0;
        for (int i = 0; i < roles.Count; i++)
        {
            ModelRole role = roles[i];
            if (role.HasRole() && role.level >= this.lv)
            {
                c++;

                if (c >= count)
                {
                    isUnlock = true;
                    return true;
                }
            }
        }

        return false;
    }
}
