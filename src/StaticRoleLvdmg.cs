/*
 * Reads the base charm for a role id from the column named lv plus the level, such as lv3.
 */
using UnityEngine;

public class StaticRoleLvdmg : StaticJson<StaticRoleLvdmg>
{
    public StaticRoleLvdmg() { }

    /// <summary>
    /// 获得角色指定id及当前等级时的基础魅力
    /// </summary>
    public static int GetCharm(int id, int level)
    {
        return Instance().GetInt(id, "lv" + level);
    }
}
