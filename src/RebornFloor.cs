/*
 * Works out how many reborn coins each floor contributes. The constructor builds a table of
 * per-level rewards from StaticReborn and StaticRebornFloor, and GetFloorReborn sums as many
 * entries as the floor has unlocked levels.
 */
using System.Collections.Generic;
using UnityEngine;

public class RebornFloor
{
    public int id;
    public List<double> addRebornValue = new List<double>();

    public RebornFloor (int rebornId)
    {
        // With the constructor receiving indices from 3 on, the first floor gets id 1 and reads
        // floor 0 in GetFloorReborn.
        id = rebornId-2;
        //计算场景重生币
        addRebornValue.Add((double)(StaticReborn.Instance().GetFloat(rebornId, "init") * 
                                    StaticReborn.Instance().GetFloat(rebornId, "time")));
        // Entries 1 to 8 are the base reward times StaticRebornFloor rows 1 to 8, so the table has
        // nine entries.
        for (int i = 1; i < 9; i++)
        {
            float time = StaticRebornFloor.Instance().GetFloat(i, "time");
            addRebornValue.Add(addRebornValue[0] * time);
        }
    }

    /// <summary>
    /// 计算场景重生币
    /// </summary>
    /// <returns></returns>
    public double GetFloorReborn()
    {
        int index = id - 1;
        ModelFloor floor = FloorData.instance.GetFloor(index);
        // A locked floor contributes nothing.
        if (!floor.IsUnlock())
            return 0;
        int indexMax = floor.curLockIndex;

        double reward = 0;
        for (int i = 0; i < indexMax; i++)
        {
            // Beyond the table the last entry repeats, for example curLockIndex 11 sums entries 0
            // to 8 plus entry 8 twice more.
            if (i < addRebornValue.Count)
                reward += addRebornValue[i];
            else
                reward += addRebornValue[addRebornValue.Count-1];
        }
        return reward;        
    }
}
