/*
 * Wraps one row of robot template data, chosen by template ID in the constructor, and reads its
 * fields by key through the base class's getters. The fields include score, stage, name, level,
 * four role slots, two action positions and a skill level. SetToServer gathers them into a
 * dictionary keyed by server-data enum values and hands it to the local-data serializer, which
 * turns it into a string.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModelRobot : ModelBase<StaticRobot>
{
    public ModelRobot(int id)
    {
        SetTemplateID(id);
    }

    public int Score
    {
        get
        {
            return GetInt("Score");
        }
    }

    public int Stage
    {
        get
        {
            return GetInt("Step");
        }
    }

    public string Name
    {
        get
        {
            return GetStr("PVPName");
        }
    }

    public int Flower
    {
        get
        {
            // Not stored data: each read returns a new random value of 0, 1 or 2, because the int
            // overload of Random.Range excludes its upper bound.
            return Random.Range(0, 3);
        }
    }

    string Level
    {
        get
        {
            return GetStr("PlayerLevel");
        }
    }

    int GetRoleId(int index)
    {
        return GetInt("Id" + (index + 1));
    }

    int GetRoleLevel(int index)
    {
        return GetInt("Level" + (index + 1));
    }

    int GetActionPos(int index)
    {
        return GetInt("ActionPos" + (index + 1));
    }

    int SkillLevel
    {
        get
        {
            return GetInt("SkillValue700101");
        }
    }

    float SkillValue
    {
        get
        {
            if (SkillLevel == 0)
            {
                return 0;
            }
            // Level 1 gives only the unlock value, and each level from 2 upward adds the add value
            // once, so level 3 yields unlock + 2 × add. Level 0 returns 0 without any table
            // lookup.
            float v = StaticVersusSkill.Instance().GetFloat(6, "unlock");
            for (int i = 2; i <= SkillLevel; i++)
            {
                v += StaticVersusSkill.Instance().GetFloat(6, "add");
            }
            return v;
        }
    }

    int RebornItemCount
    {
        get
        {
            return 0;
        }
    }

    public string SetToServer()
    {
        Dictionary<ED_ServerData, string> dict = new Dictionary<ED_ServerData, string>();
        dict.Add(ED_ServerData.PVPName, Name);
        dict.Add(ED_ServerData.Score, Score.ToString());
        dict.Add(ED_ServerData.Stage, Stage.ToString());
        dict.Add(ED_ServerData.PlayerLevel, Level);
        // Slots 1 to 4 are looked up by name as enum members Id1..Id4 and Level1..Level4, so the
        // built strings must match those member names exactly.
        for (int i = 0; i < 4; i++)
        {
            ED_ServerData e = KMTools.StringToEnum<ED_ServerData>("Id" + (i + 1));
            dict.Add(e, GetRoleId(i).ToString());
            e = KMTools.StringToEnum<ED_ServerData>("Level" + (i + 1));
            dict.Add(e, GetRoleLevel(i).ToString());
        }
        for (int i = 0; i < 2; i++)
        {
            ED_ServerData e = KMTools.StringToEnum<ED_ServerData>("ActionPos" + (i + 1));
            dict.Add(e, GetActionPos(i).ToString());
        }
        // The computed skill value is sent divided by 100.
        dict.Add(ED_ServerData.SkillValue700101, (SkillValue / 100).ToString());
        dict.Add(ED_ServerData.RebornItemCount, RebornItemCount.ToString());
        string setStr = ZenveRix.LocalString<PVPServerData, ED_ServerData>.instance.CurDataToString(dict);
        return setStr;
    }
}
