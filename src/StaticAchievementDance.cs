/*
 * Loads the achievement table and, after the base ReadData, builds one ModelAchievementDance per
 * id in allID, in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticAchievementDance : StaticJson<StaticAchievementDance>
{
    /// <summary>
    /// 成就数据
    /// </summary>
    public List<ModelAchievementDance> achs = new List<ModelAchievementDance>();

    protected override void ReadData()
    {
        base.ReadData();

        for (int i = 0; i < allID.Length; i++)
        {
            var m = new ModelAchievementDance(allID[i]);

            achs.Add(m);
        }
    }

    public static string GetDanceDesc(int id)
    {
        return Localization.GetStr(600093 + id);
    }

    public int GetRandomId()
    {
        // The int overload of Random.Range excludes the upper bound, so the index stays inside
        // allID.
        return allID[Random.Range(0, allID.Length)];
    }
}
