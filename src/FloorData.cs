/*
 * Holds every floor model, the unlock progress and the split of floors into four building lists of
 * six, and persists them through the LocalString base. Floors unlock strictly in index order, so
 * needUnlockIndex is both the count of unlocked floors and the index of the next one. SaveData
 * joins each floor's save string with '|' in units order. InitData and ExternalLoad split that
 * string and match the entries to StaticFloor ids and existing floors by position. Role placement
 * comes from RoleData, through SetRoles on load and OnRoleChange afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FloorData : ZenveRix.LocalString<FloorData, E_Floor>
{
    public delegate void DelOnUnlock(ModelFloor m);

    public delegate void DelOnInt(int i);

    public delegate void DelOnRolePos(ModelFloor m);


    public static DelOnUnlock eventOnUnlock;
    public static DelOnUnlock eventOnFloorSkillUnlock;
    public static DelOnRolePos eventOnRolePos;
    public const int FloorsByBuild = 6;

    public static DelOnInt eventOnHighFloorCount;
    public static DelOnInt eventOnHighBuildCount;

    public List<ModelFloor> units = new List<ModelFloor>();
    public List<ModelFloor> building1 = new List<ModelFloor>();
    public List<ModelFloor> building2 = new List<ModelFloor>();
    public List<ModelFloor> building3 = new List<ModelFloor>();
    public List<ModelFloor> building4 = new List<ModelFloor>();

    #region KMProperty

    /// <summary>
    /// Needs at least one unlocked floor, since a needUnlockIndex of 0 gives index -1.
    /// </summary>
    public ModelFloor lastUnlockModel
    {
        get
        {
            int index = needUnlockIndex - 1;
            if (index < units.Count)
            {
                return units[index];
            }
            else
            {
                return units[units.Count - 1];
            }
        }
    }

    /// <summary>
    /// Number of unlocked floors, which is also the index of the next floor to unlock; Reborn and
    /// ClearData reset it to 0.
    /// </summary>
    public int needUnlockIndex { get; private set; }

    public int needUnlockBuildIndex { get; private set; }

    /// <summary>
    /// highUnlockFloorCount and highUnlockBuildCount are high-water marks: they only rise on
    /// unlock, survive Reborn and are reset only by ClearData.
    /// </summary>
    public int highUnlockFloorCount { get; private set; }

    int mBuildCount;
    public int highUnlockBuildCount
    {
        get { return mBuildCount; }
        private set { mBuildCount = value; }
    }

    /// <summary>
    /// Sums the final damage of the unlocked floors, which are the first needUnlockIndex entries.
    /// </summary>
    public BasicValue Damage
    {
        get
        {
            BasicValue bv = new BasicValue(0);
            for (int i = 0; i < needUnlockIndex; i++)
            {
                bv += units[i].GetFinalDamage();
            }
            return bv;
        }
    }

    /// <summary>
    /// Ten for the first floor plus two for each further floor: three floors give 10 + 2*2 = 14,
    /// and none gives 0.
    /// </summary>
    public int actorCount
    {
        get
        {
            if (needUnlockIndex > 0)
            {
                return 10 + (needUnlockIndex - 1) * 2;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Null once every floor is unlocked, which CanUnlockFloor checks first.
    /// </summary>
    public ModelFloor needUnlockFloor
    {
        get
        {
            if (needUnlockIndex < units.Count)
            {
                return units[needUnlockIndex];
            }
            else
            {
                return null;
            }
        }
    }

    public bool IsUnlockAll
    {
        get
        {
            return needUnlockIndex >= units.Count;
        }
    }

    #endregion

    public bool IsUnlockFloor(ModelFloor m)
    {
        return units.IndexOf(m) < needUnlockIndex;
    }

    public bool CanUnlockFloor()
    {
        if (needUnlockFloor == null)
        {
            return false;
        }

        // Compares gold with the next floor's cost, built from its StrCost string as a BasicValue.
        if (ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Gold >= new BasicValue(needUnlockFloor.StrCost))
        {
            return true;
        }
        return false;
    }

    public void UnlockBuild()
    {
        // The building count only rises one at a time, so buildings unlock in order. Listeners are
        // notified only when it sets a new high.
        needUnlockBuildIndex += 1;
        int cur = needUnlockBuildIndex;
        if (cur > highUnlockBuildCount)
        {
            highUnlockBuildCount = cur;
            if (eventOnHighBuildCount != null)
            {
                eventOnHighBuildCount(highUnlockBuildCount);
            }
        }
    }

    public void UnlockFloor()
    {
        // Read before the increment so that the floor just unlocked is the one passed to Unlock
        // and the events. Callers must make sure needUnlockFloor is not null first.
        ModelFloor m = needUnlockFloor;
        needUnlockIndex += 1;
        m.Unlock();
        if (highUnlockFloorCount < needUnlockIndex)
        {
            highUnlockFloorCount = needUnlockIndex;
            if (eventOnHighFloorCount != null)
            {
                eventOnHighFloorCount(needUnlockIndex);
            }
        }

        if (eventOnUnlock != null)
        {
            eventOnUnlock(m);
        }
    }

    /// <summary>
    /// pre and cur are floor indices, with -1 for none. The old floor is cleared before the new one
    /// is set, and each change is announced separately.
    /// </summary>
    void OnRoleChange(int pre, int cur, ModelRole modelRole)
    {
        if (pre != -1)
        {
            units[pre].SetRole(null);
            if (eventOnRolePos != null)
            {
                eventOnRolePos(units[pre]);
            }
        }

        if (cur != -1)
        {
            units[cur].SetRole(modelRole);
            if (eventOnRolePos != null)
            {
                eventOnRolePos(units[cur]);
            }
        }
    }

    #region SaveAndLoad

    public override string SaveData()
    {
        string save = string.Empty;
        for (int i = 0; i < units.Count; i++)
        {
            // Entries are joined with '|', so a floor's save string must not contain '|' or
            // loading would split it into extra entries.
            save += units[i].ToSaveString();
            if (i != units.Count - 1)
            {
                save += "|";
            }
        }

        SetData(E_Floor.Detail, save);
        SetData(E_Floor.UnlockIndex, needUnlockIndex.ToString());
        SetData(E_Floor.NeedUnlockBuildIndex, needUnlockBuildIndex.ToString());
        SetData(E_Floor.HighUnlockFloorCount, highUnlockFloorCount.ToString());
        SetData(E_Floor.HighUnlockBuildCount, highUnlockBuildCount.ToString());
        return base.SaveData();
    }

    public override void LoadData()
    {
        // Checked before base.LoadData, so InitData rebuilds the floors only when saved data
        // existed beforehand.
        bool refresh = ZenveRix.LocalTools.HasKey(key);

        base.LoadData();

        if (refresh == true)
        {
            InitData();
        }

        RoleData.eventOnRolePos += OnRoleChange;
    }

    public void SetRoles()
    {
        for (int i = 0; i < ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles.Count; i++)
        {
            ModelRole r = ZenveRix.LocalString<RoleData, ED_Role>.instance.hasRoles[i];
            // attribution is the index of the floor a role is placed on, or -1 when it is
            // unplaced.
            int pos = r.attribution;
            if (pos != -1)
            {
                units[pos].SetRole(r);
            }
        }
        Debug.Log("----楼层数据加载完成，设置角色数据到楼层完成");
    }

    void ResetPrivate()
    {
        // Copies the four stored counters into their properties; InitData and ExternalLoad both
        // use it.
        needUnlockIndex = GetInt(E_Floor.UnlockIndex);
        needUnlockBuildIndex = GetInt(E_Floor.NeedUnlockBuildIndex);
        highUnlockBuildCount = GetInt(E_Floor.HighUnlockBuildCount);
        highUnlockFloorCount = GetInt(E_Floor.HighUnlockFloorCount);
    }

    void InitData()
    {
        units.Clear();

        Debug.Log("楼层数据重加载");
        ResetPrivate();

        string detailData = GetData(E_Floor.Detail);

        if (!string.IsNullOrEmpty(detailData))
        {
            string[] datas = detailData.Split('|');
            string data;
            int[] ids = StaticJson<StaticFloor>.Instance().allID;

            // A length mismatch with the static table is only logged; entries are still paired
            // with ids by position.
            if (ids.Length != datas.Length)
            {
                Debug.LogError("TODO 对添加或者减少的表数据进行处理 StaticFloor len:" + ids.Length + "\ndatas len:" + datas.Length);
            }

            for (int i = 0; i < datas.Length; i++)
            {
                data = datas[i];

                ModelFloor m = new ModelFloor(ids[i], data);
                m.SetResId(ids[i]);
                units.Add(m);
                // GetBuilding buckets by floor index, so entries 0 to 5 go to building1, 6 to 11
                // to building2, and so on.
                GetBuilding(i).Add(m);
            }
            Debug.Log("-----------添加了楼层数据");
        }
    }

    /// <summary>
    /// Reloads the existing floor objects in place rather than creating new ones, so references
    /// held elsewhere still point at the live floors. Units must already hold at least as many
    /// floors as there are saved entries. Roles are then cleared on every floor and reapplied from
    /// RoleData.
    /// </summary>
    public override void ExternalLoad(string jsonText)
    {
        base.ExternalLoad(jsonText);

        ResetPrivate();

        string detailData = GetData(E_Floor.Detail);

        if (!string.IsNullOrEmpty(detailData))
        {
            string[] datas = detailData.Split('|');
            for (int i = 0; i < datas.Length; i++)
            {
                string data = datas[i];
                units[i].Reload(data);
            }
        }

        for (int i = 0; i < units.Count; i++)
        {
            units[i].SetRole(null);
        }

        SetRoles();
    }

    protected override string GetDefaultValue(E_Floor e)
    {
        string str = string.Empty;
        switch (e)
        {
            // For Detail the default floors are created as a side effect, and the returned default
            // string stays empty.
            case E_Floor.Detail:
                int[] ids = StaticJson<StaticFloor>.Instance().allID;
                for (int i = 0; i < ids.Length; i++)
                {
                    ModelFloor m = new ModelFloor(ids[i], string.Empty);
                    m.SetResId(ids[i]);
                    units.Add(m);
                    GetBuilding(i).Add(m);
                }
                Debug.Log("-----------添加了楼层数据");
                break;
            case E_Floor.UnlockIndex:
            case E_Floor.NeedUnlockBuildIndex:
            case E_Floor.HighUnlockFloorCount:
                str = "0";
                break;
            case E_Floor.HighUnlockBuildCount:
                highUnlockBuildCount = 0;
                str = "0";
                break;
        }
        return str;
    }

    #endregion

    /// <summary>
    /// Floors 18 and above all fall into building4; for example, floor 13 goes to building3.
    /// </summary>
    public List<ModelFloor> GetBuilding(int floorIndex)
    {
        List<ModelFloor> list = null;
        if (floorIndex < 6)
        {
            list = building1;
        }
        else if (floorIndex < 12)
        {
            list = building2;
        }
        else if (floorIndex < 18)
        {
            list = building3;
        }
        else
        {
            list = building4;
        }
        return list;
    }

    /// <summary>
    /// Indices outside 0 to 3 return null.
    /// </summary>
    public List<ModelFloor> GetBuildingByIndex(int index)
    {
        List<ModelFloor> list = null;
        switch (index)
        {
            case 0:
                list = building1;
                break;
            case 1:
                list = building2;
                break;
            case 2:
                list = building3;
                break;
            case 3:
                list = building4;
                break;
        }
        return list;
    }

    public bool CanUnlockBuild(int buildIndex)
    {
        // Building b needs 6*b floors unlocked: building 2 needs 12, and building 0 needs none.
        var floorIndex = FloorsByBuild * buildIndex;
        return needUnlockIndex >= floorIndex;
    }

    public bool IsUnlockBuild(int buildIndex)
    {
        // True for every building below the unlocked count, because buildings unlock in order.
        return needUnlockBuildIndex > buildIndex;
    }

    public int GetUnlockedNum()
    {
        return needUnlockIndex;
    }

    public ModelFloor GetFloor(int index)
    {
        if (index < units.Count)
        {
            return units[index];
        }
        else
        {
            return null;
        }
    }

    public int GetFloorIndex(ModelFloor m)
    {
        if (units.Contains(m))
        {
            return units.IndexOf(m);
        }

        return -1;
    }

    public List<ModelFloor> GetUnlockFloors()
    {
        List<ModelFloor> list = new List<ModelFloor>();
        // Builds a new list of the first needUnlockIndex floors on each call.
        for (int i = 0; i < needUnlockIndex; i++)
        {
            list.Add(units[i]);
        }

        return list;
    }

    public int GetBuildIndex(ModelFloor m)
    {
        // Returns 1 to 3 for the first three buildings and 4 for any other floor, including one
        // that is in no building list.
        int index = 4;
        if (building1.Contains(m))
        {
            index = 1;
        }
        else if (building2.Contains(m))
        {
            index = 2;
        }
        else if (building3.Contains(m))
        {
            index = 3;
        }


        return index;
    }

    //重生清零方法
    public void Reborn()
    {
        // Resets the unlock progress and every floor but keeps the high-water marks.
        needUnlockIndex = 0;
        needUnlockBuildIndex = 0;

        for (int i = 0; i < units.Count; i++)
        {
            units[i].Reborn();
        }
    }

    public int GetLevelSum()
    {
        // Sums the levels of the leading unlocked floors, stopping at the first locked one.
        int lvleSum = 0;
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].IsUnlock())
            {
                lvleSum += units[i].Level;
            }
            else
            {
                break;
            }
        }
        return lvleSum;
    }

    public void OnFloorSkillUnlock(ModelFloor m)
    {
        if (eventOnFloorSkillUnlock != null)
        {
            eventOnFloorSkillUnlock(m);
        }
    }

    public override void ClearData()
    {
        // Unlike Reborn, this also zeroes the high-water marks; nothing here saves the result.
        for (int i = 0; i < units.Count; i++)
        {
            units[i].ClearData();
        }

        needUnlockIndex = 0;
        needUnlockBuildIndex = 0;
        highUnlockBuildCount = 0;
        highUnlockFloorCount = 0;
    }


}
