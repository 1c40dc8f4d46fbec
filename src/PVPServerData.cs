/*
 * Holds an opponent's PVP data as string values keyed by ED_ServerData. The data is filled either
 * from a server JSON object through LoadServerData or from explicit values through SetPvp. Both
 * paths end in Init, which rebuilds the four role slots, the charm total and the player level from
 * the stored values. CurPlayerToString serializes the local player's state in the same layout for
 * upload. GetAcions and GetAllAction resolve the two dance slots.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class PVPServerData : ZenveRix.LocalString<PVPServerData, ED_ServerData>
{
    public int playerLevel
    {
        get;
        private set;
    }

    public int roleCount;

    public int sumCharm
    {
        get;
        private set;
    }

    public List<ModelRole> curRoles = new List<ModelRole>();

    /// <summary>
    /// Left empty: the data arrives only through LoadServerData or SetPvp.
    /// </summary>
    public override void LoadData()
    {
    }

    public void LoadServerData(string json)
    {
        var jsonStr = json;        
        var jsonNode = JSON.Parse(jsonStr);
        var item = jsonNode.AsObject;
        Type type = typeof(ED_ServerData);
        Array array = Enum.GetValues(type);
        // Every enum member is written, and absent keys become "0". This keeps GetInt on any key
        // working after a partial server payload.
        foreach (ED_ServerData enumItem in array)
        {
            if (item.HasKey(enumItem.ToString()))
            {
                string s = item[enumItem.ToString()].Value;
                SetData(enumItem, s);
            }
            else
            {
                // 可能会出现为空的，如果技能没有释放过
                SetData(enumItem, "0");
            }
        }
        Init();
    }

    public Dictionary<ED_ServerData, string> StringToDict(string str)
    {
        // Unlike LoadServerData, only keys present in the JSON are added; missing ones get no
        // default.
        Dictionary<ED_ServerData, string> dictData = new Dictionary<ED_ServerData, string>();
        var jsonStr = str;
        var jsonNode = JSON.Parse(jsonStr);
        JSONClass json = jsonNode.AsObject;
        Type type = typeof(ED_ServerData);
        Array array = Enum.GetValues(type);
        foreach (ED_ServerData enumItem in array)
        {
            if (json.HasKey(enumItem.ToString()))
            {

                string s = json[enumItem.ToString()].Value;
                dictData.Add(enumItem, s);
            }
        }
        return dictData;
    }

    void Init()
    {
        curRoles.Clear();
        roleCount = 0;
        sumCharm = 0;
        // Enum values 0 to 3 hold the four role ids and 4 positions later (5 to 8) the matching
        // levels. Slot 2's level is therefore enum value 7.
        for (int i = 0; i < 4; i++)
        {
            int id = GetInt((ED_ServerData)(i));
            if (id != 0)
            {
                ModelRole model = new ModelRole(id, GetInt((ED_ServerData)(i + 5)),true);
                curRoles.Add(model);
                roleCount++;
                sumCharm += model.sampleCharm;
            }
            else
            {
                // Empty slots add null, so curRoles always has four entries and keeps slot
                // positions.
                curRoles.Add(null);
            }
        }
        playerLevel = GetInt(ED_ServerData.PlayerLevel);
    }


    //当前玩家的详细数据，用于上传到服务器
    public string CurPlayerToString()
    {
        Dictionary<ED_ServerData, string> dictData = new Dictionary<ED_ServerData, string>();
        //获取角色数据
        for (int j = 0; j < 4; j++)
        {
            ModelRole model = PVPData.instance.GetRole(j);
            int id = 0;
            // An empty slot is written as id 0 with level 1.
            int level = 1;
            if (model != null)
            {
                id = model.templateID;
                level = model.level;
            }
            dictData.Add((ED_ServerData)(j), id.ToString());
            dictData.Add((ED_ServerData)(j + 5), level.ToString());
        }

        //获取舞蹈数据
        for (int i = 0; i < 2; i++)
        {
            // Dance ids go to enum values 9 and 10, one per action slot.
            int pos = 9 + i;
            ModelRoleDance modelAction = PVPData.instance.GetAction(i);
            if (modelAction != null)
            {
                dictData.Add((ED_ServerData)pos, modelAction.templateID.ToString());
            }
            else
            {
                dictData.Add((ED_ServerData)pos, "0");
            }
        }
        
        dictData.Add(ED_ServerData.PlayerLevel, ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.Level.ToString());
        dictData.Add(ED_ServerData.PVPName, PVPData.instance.GetData(ED_PvpData.PVPName));
        dictData.Add(ED_ServerData.Score, PVPData.instance.GetData(ED_PvpData.Score));
        dictData.Add(ED_ServerData.Stage, PVPData.instance.GetData(ED_PvpData.PVPStage));
        dictData.Add(ED_ServerData.PVPLevel, PVPData.instance.GetData(ED_PvpData.PVPLevel));
        dictData.Add(ED_ServerData.SkillValue700067, BuffModelManager.GetValue(BuffType.所有角色魅力).ToString());
        dictData.Add(ED_ServerData.SkillValue700101, BuffModelManager.GetValue(BuffType.尬舞中角色魅力).ToString());
        dictData.Add(ED_ServerData.RebornItemCount, RebornData.instance.buyCount.ToString());
        return CurDataToString(dictData);
    }

    public string CurDataToString(Dictionary<ED_ServerData,string> dict)
    {
        JSONClass json = new JSONClass();
        foreach (var item in dict)
        {
            // Every value is stored as a JSON string, including numbers; readers go through GetInt
            // to parse them back.
            json.Add(item.Key.ToString(), new JSONData(item.Value).Value);
        }
        return json.ToString();
    }

    public void SetPvp(List<int> ids, List<int> levels, int playerLevel,string pName,int actionPos1,int actionPos2 = 0)
    {
        for (int i = 0; i < 4; i++)
        {
            int id = 0;
            // Lists shorter than four leave the remaining slots at id 0 and level 0, which Init
            // treats as empty.
            if (i < ids.Count)
            {
                id = ids[i];
            }
            int level = 0;
            if (i < levels.Count)
            {
                level = levels[i];
            }
            SetData((ED_ServerData)i, id.ToString());
            SetData((ED_ServerData)(i + 5), level.ToString());
        }
        SetData(ED_ServerData.PlayerLevel, playerLevel.ToString());
        SetData(ED_ServerData.PVPName, pName);
        SetData(ED_ServerData.PVPLevel, "0");
        // Score, stage and the remaining fields get fixed values because the caller supplies none.
        SetData(ED_ServerData.Score, "250");
        SetData(ED_ServerData.ActionPos1,actionPos1.ToString());
        SetData(ED_ServerData.ActionPos2, actionPos2.ToString());
        SetData(ED_ServerData.Stage, 20.ToString());
        SetData(ED_ServerData.SkillValue700067, 0.ToString());
        SetData(ED_ServerData.SkillValue700101, 0.ToString());
        SetData(ED_ServerData.RebornItemCount, 0.ToString()) ;
        Init();
    }

    public List<string> GetAcions()
    {
        List<string> allActions = new List<string>();
        int id = GetInt(ED_ServerData.ActionPos1);
        // A zero first slot falls back to a random dance so the list is never empty for lack of an
        // id; a zero second slot is skipped.
        if (id == 0)
        {
            Debug.LogWarning("敌方位置1动作卡组ID是0");
            id = StaticRoleDance.Instance().GetRandomId();
        }
        ModelRoleDance model = StaticRoleDance.Instance().GetModel(id);
        if (model != null)
        {
            KMTools.AddRange(allActions, model.actions);
        }
        else
        {
            Debug.LogWarning("ID 错误" + id);
        }

        id = GetInt(ED_ServerData.ActionPos2);
        if (id != 0)
        {
            model = StaticRoleDance.Instance().GetModel(id);
            if (model != null)
            {
                KMTools.AddRange(allActions, model.actions);
            }
            else
            {
                Debug.LogWarning("ID 错误" + id);
            }
        }
        return allActions;
    }

    public List<ModelRoleDance> GetAllAction()
    {
        List<ModelRoleDance> models = new List<ModelRoleDance>();
        // No zero check or fallback here, unlike GetAcions; the result always has two entries,
        // whatever GetModel returns for each id.
        int id = GetInt(ED_ServerData.ActionPos1);
        models.Add(StaticRoleDance.Instance().GetModel(id));
        id = GetInt(ED_ServerData.ActionPos2);
        models.Add(StaticRoleDance.Instance().GetModel(id));
        return models;
    }
}
