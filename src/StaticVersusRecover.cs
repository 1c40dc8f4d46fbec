/*
 * Loads the recovery records and returns one by id, with ids clamped to 1 through 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticVersusRecover : StaticJson<StaticVersusRecover>
{
    public List<ModelVersusRecover> listModel = new List<ModelVersusRecover>();
    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            // The parameterless constructor reads nothing, so SetTemplateID must be called before
            // the model's properties are used.
            ModelVersusRecover model = new ModelVersusRecover();
            model.SetTemplateID(allID[i]);
            listModel.Add(model);
        }
    }

    public ModelVersusRecover GetModelById(int id)
    {
        // Out-of-range ids resolve to the nearest end, so 0 returns record 1 and 9 returns record
        // 3.
        id = Mathf.Clamp(id, 1, 3);
        for (int i = 0; i < listModel.Count; i++)
        {
            if (id == listModel[i].templateID)
            {
                return listModel[i];
            }
        }

        return null;
    }
}
