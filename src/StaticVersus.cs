/*
 * Loads every versus-level record into listModel. It also sorts them into sublists for levels that
 * grant a role, an action or a skill box. MaxLevel is the last id loaded. Lookups clamp levels
 * above it and scan the list linearly.
 */
using System.Collections.Generic;
using SimpleJSON;

public class StaticVersus : StaticJson<StaticVersus>
{
    public List<ModelVersus> listModel = new List<ModelVersus>();

    public List<ModelVersus> listRoleModel = new List<ModelVersus>();
    public List<ModelVersus> listActionModel = new List<ModelVersus>();
    public List<ModelVersus> listSkillBoxModel = new List<ModelVersus>();

    public static int MaxLevel
    {
        get;
        private set;
    }

    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            // A record can land in several sublists when it has more than one of role, action and
            // skill box set.
            ModelVersus model = new ModelVersus(allID[i]);
            listModel.Add(model);
            if (model.role != 0)
            {
                listRoleModel.Add(model);
            }
            if (model.action != 0)
            {
                listActionModel.Add(model);
            }
            if (model.skillbox != 0)
            {
                listSkillBoxModel.Add(model);
            }
        }

        // Taken from the last id in load order, so it is the highest level only if ids are loaded
        // ascending.
        MaxLevel = allID[allID.Length - 1];
    }

    public ModelVersus GetModel(int level)
    {
        // Levels above the top are treated as the top level; a level with no record returns null.
        if (level > MaxLevel)
        {
            level = MaxLevel;
        }
        for (int i = 0; i < listModel.Count; i++)
        {
            if (listModel[i].templateID == level)
            {
                return listModel[i];
            }
        }
        return null;
    }

    public ModelVersus GetNextVersus(int level)
    {
        // At or past the top level the last model is returned instead of null.
        if (level + 1 > MaxLevel)
        {
            return listModel[listModel.Count - 1];
        }
        foreach (var item in listModel)
        {
            if (level + 1 == item.templateID)
            {
                return item;
            }
        }
        return null;
    }
    //获取该pvp等级解锁ID
    public int GetUnlockId(int pvpLevel)
    {
        if (pvpLevel > MaxLevel)
        {
            pvpLevel = MaxLevel;
        }
        return GetInt(pvpLevel, "role");
    }
    //通过连胜次数找到对应的ID
    public int GetLevelByIndex(int index)
    {
        // The index counts skill-box levels in load order, so index 0 is the first level with a
        // skill box; an index past the end gives 0.
        if (index < listSkillBoxModel.Count)
        {
            return listSkillBoxModel[index].templateID;
        }
        return 0;
    }
}
