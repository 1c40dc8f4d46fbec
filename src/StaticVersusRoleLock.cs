/*
 * Decides which of the PVP role slots are open. Slots 0 to 2 are always open, slot 3 depends on
 * floor progress read from record 1, and every other index is closed.
 */
using UnityEngine;

public class StaticVersusRoleLock : StaticJson<StaticVersusRoleLock>
{
    protected override void ReadData()
    {
        base.ReadData();
    }

    private bool IsUnlockRole(int index)
    {
        //第4个格子达到表中指定楼层解锁
        if(index<3)
        {
            return true;
        }
        if(index == 3)
        {
            // The required floor is (unit - 1) * FloorsByBuild + floor; with unit 2, floor 5 and
            // 10 floors per building, 15 floors must be unlocked.
            var i = (StaticVersusRoleLock.Instance().GetInt(1, "unit") -1) * FloorData.FloorsByBuild + StaticVersusRoleLock.Instance().GetInt(1, "floor");
            return ZenveRix.LocalString<FloorData, E_Floor>.instance.highUnlockFloorCount >= i;
        }
        return false;
    }

    private string GetUnlockDesc(int index)
    {
        if(index == 3)
        {
            // Only slot 3 has a description; every other index returns empty.
            return StaticVersusRoleLock.Instance().GetStr(1, "info");
        }
        return string.Empty;
    }

    public static bool IsUnlockRoleSlot(int index)
    {
        return StaticVersusRoleLock.Instance().IsUnlockRole(index);
    }

    public static string UnlockRoleSlotDesc(int index)
    {
        return StaticVersusRoleLock.Instance().GetUnlockDesc(index);
    }
}
