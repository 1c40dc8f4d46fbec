/*
 * Keeps the unlocked dance actions. The ids stored under ED_RoleAction.Action are resolved to
 * ModelRoleDance models from StaticRoleDance on every normal or external load. AddAction updates
 * the model list, raises eventOnAddAction, and then stores the id.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class RoleActionData : LocalListInt<RoleActionData, ED_RoleAction> 
{
    public static DelOnActin eventOnAddAction;
    public List<ModelRoleDance> unlocks = new List<ModelRoleDance>();


    public override void LoadData()
    {
        base.LoadData();
        InitAction();
    }

    /// <summary>
    /// Clears first, so reloading rebuilds the list instead of appending duplicates.
    /// </summary>
    void InitAction()
    {
        unlocks.Clear();
        List<int> ints = GetData(ED_RoleAction.Action);
        for (int i = 0; i < ints.Count; i++)
        {
            unlocks.Add(StaticJson<StaticRoleDance>.Instance().GetModel(ints[i]));
        }
    }

    public override void ExternalLoad(string jsonText)
    {
        base.ExternalLoad(jsonText);
        InitAction();
    }

    public void AddAction(int id)
    {
        ModelRoleDance mT = StaticJson<StaticRoleDance>.Instance().GetModel(id);
        unlocks.Add(mT);
        if (eventOnAddAction != null)
        {
            eventOnAddAction(mT);
        }
        AddItem(ED_RoleAction.Action, id);
    }

    public bool IsUnlock(ModelRoleDance m)
    {
        return unlocks.Contains(m);
    }

    /// <summary>
    /// Empties unlocks along with the stored ids, so IsUnlock then returns false for every model.
    /// </summary>
    public override void ClearData()
    {
        base.ClearData();
        unlocks.Clear();
    }
    public delegate void DelOnActin(ModelRoleDance m);
}
