/*
 * After the base read, stores the Res value of each row, so GetRandomRes picks uniformly by row
 * and a value repeated across rows is more likely.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticRoleNPCRes : StaticJson<StaticRoleNPCRes>
{
    List<int> resList = new List<int>();

    public StaticRoleNPCRes() { }

    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            resList.Add(GetInt(allID[i], "Res"));
        }
    }

    public int GetRandomRes()
    {
        return resList[Random.Range(0, resList.Count)];
    }
}
