/*
 * Extends the table with one ModelDropStaticBox per id, built when the data is read, and a lookup
 * by template id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZenveRix;

public class StaticDropStaticBox : StaticJson<StaticDropStaticBox>
{
    public List<ModelDropStaticBox> listModel = new List<ModelDropStaticBox>();

    protected override void ReadData()
    {
        // The base read must come first, because the loop uses allID and each model constructor
        // reads its own row.
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            listModel.Add(new ModelDropStaticBox(allID[i]));
        }
    }

    /// <summary>
    /// Linear search; returns null when no model has the id.
    /// </summary>
    public ModelDropStaticBox GetModel(int id)
    {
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
