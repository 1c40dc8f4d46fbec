/*
 * Passive-skill template table loaded from JSON, plus an id range test.
 */
using UnityEngine;

public class StaticPassiveSkill : StaticJson<StaticPassiveSkill> {
    /// <summary>
    /// All bounds are exclusive, so true means 700062–700065, 700068–700075, 700080–700088 or
    /// exactly 700099.
    /// </summary>
    public static bool IsDanceSkill (int skillid) {
        return ( skillid > 700061 && skillid < 700066 ) || ( skillid > 700067 && skillid < 700076 )
            || ( skillid > 700079 && skillid < 700089 ) || skillid == 700099;
    }
}
