/*
 * Holds one dance type's handbook data. Init keeps the achievements and roles already filtered to
 * that type, splits out the achievements that award music or a skin, and loads the type's moves
 * from StaticRoleDance. GetMusic then finds the music-awarding achievement whose modelMusic equals
 * a given music.
 */
using UnityEngine;
using System.Collections.Generic;


public class HandBookGroup
{
    /// <summary>
    /// 舞种
    /// </summary>
    public int intTp { get; private set; }

    public DanceType danceType { get { return (DanceType)intTp; } }
    /// <summary>
    /// 该舞种的所有成就
    /// </summary>
    public List<ModelAchievementDance> allAch = new List<ModelAchievementDance>();
    /// <summary>
    /// 解锁音乐的成绩
    /// </summary>
    public List<ModelAchievementDance> musicAch = new List<ModelAchievementDance>();
    /// <summary>
    /// 解锁皮肤的成绩
    /// </summary>
    public List<ModelAchievementDance> skinAch = new List<ModelAchievementDance>();
    /// <summary>
    /// 该舞种属性的所有角色
    /// </summary>
    public List<ModelRole> modelRoles = new List<ModelRole>();
    /// <summary>
    /// 该舞种的动作
    /// </summary>
    public List<ModelRoleDance> listModelRoleDance { get; private set; }

    void Start()
    {

    }

    public void Init(int tp, List<ModelAchievementDance> list, List<ModelRole> roles)
    {
        allAch = list;
        intTp = tp;

        // An award value of 0 means no award, so such achievements stay only in allAch; one
        // achievement can land in both musicAch and skinAch.
        for (int i = 0; i < list.Count; i++)
        {
            ModelAchievementDance am = list[i];
            if (am.MusicAward != 0)
            {
                musicAch.Add(am);
            }
            if (am.SkinAward != 0)
            {
                skinAch.Add(am);
            }
        }

        modelRoles = roles;
        listModelRoleDance = StaticRoleDance.Instance().GetList(intTp);
    }

    /// <summary>
    /// The first match in musicAch wins; returns null when no music achievement's modelMusic equals
    /// m.
    /// </summary>
    public ModelAchievementDance GetMusic(ModelMusic m)
    {
        for (int i = 0; i < musicAch.Count; i++)
        {
            if (musicAch[i].modelMusic == m)
            {
                return musicAch[i];
            }
        }
        return null;
    }
}
