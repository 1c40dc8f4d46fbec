/*
 * Loads the wish table and builds a ModelActivityWish for each ID in allID order, with a lookup by
 * template ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticActivityWish : StaticJson<StaticActivityWish>
{
    public List<ModelActivityWish> listModel = new List<ModelActivityWish>();



    #region ReadData

    public StaticActivityWish() : base()
    {
    }

    protected override void ReadData()
    {
        base.ReadData();

        // Each model reads its own row through SetTemplateID, so only the ID is passed here.
        for (int i = 0; i < allID.Length; i++)
        {
            ModelActivityWish model = new ModelActivityWish(allID[i]);

            listModel.Add(model);
        }

    }
    #endregion


    #region operator

    /// <summary>
    /// The parameter is a template ID; a linear scan returns the first match or null.
    /// </summary>
    public ModelActivityWish GetModel(int index)
    {
        ModelActivityWish model = null;

        for (int i = 0; i < listModel.Count; i++)
        {
            if (listModel[i].templateID == index)
            {
                return listModel[i];
            }
        }

        return model;
    }
    #endregion
}
