/*
 * Loads the dance role table and, after the base read, builds one ModelRoleDance per id, kept both
 * in a flat list and grouped by dance type. Lookups return null for unknown ids or types, and
 * random picks are uniform.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveRix;

public class StaticRoleDance : StaticJson<StaticRoleDance>
{
    public List<ModelRoleDance> listModels = new List<ModelRoleDance>();
    public Dictionary<int, List<ModelRoleDance>> dictDanceToModels = new Dictionary<int, List<ModelRoleDance>>();

    public StaticRoleDance() { }

    public int GetRandomId()
    {
        // Random.Range with ints excludes the upper bound, so every index from 0 to Length-1 can
        // be returned.
        return allID[Random.Range(0, allID.Length)];
    }

    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            ModelRoleDance model = new ModelRoleDance(allID[i]);
            // The first model of a dance type opens a new list, and later ones are appended to it.
            if (dictDanceToModels.ContainsKey(model.dType))
            {
                dictDanceToModels[model.dType].Add(model);
            }
            else
            {
                dictDanceToModels.Add(model.dType, new List<ModelRoleDance> { model });
            }
            listModels.Add(model);
        }
    }

    public ModelRoleDance GetRandomModel()
    {
        return listModels[Random.Range(0, listModels.Count)];
    }

    public ModelRoleDance GetModel(int id)
    {
        for (int i = 0; i < listModels.Count; i++)
        {
            if (listModels[i].templateID == id)
            {
                return listModels[i];
            }
        }
        return null;
    }

    public List<ModelRoleDance> GetList(int danceType)
    {
        if (dictDanceToModels.ContainsKey(danceType))
        {
            return dictDanceToModels[danceType];
        }
        return null;
    }

    public string GetName(int id)
    {
        return GetStr(id, "name");
    }
}
