/*
 * Loads the sign-in activity table and builds a ModelActivity for each ID, in allID order.
 * SignData uses the row count as the day limit and walks listModel by position, so row order
 * matters.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticActivity : StaticJson<StaticActivity>
{
    public List<ModelActivity> listModel = new List<ModelActivity>();



    #region ReadData

    public StaticActivity() : base()
    {
    }

    protected override void ReadData()
    {
        base.ReadData();

        // GetHasModels reads the first SumDays entries of this list, so the entry at position i
        // stands for day i+1.
        for (int i = 0; i < this.allID.Length; i++)
        {
            ModelActivity model = new ModelActivity(this.allID[i]);

            this.listModel.Add(model);
        }

    }
    #endregion


    #region operator

    /// <summary>
    /// Searches by template ID, not by list position, and returns null when no row matches.
    /// </summary>
    public ModelActivity GetModel(int index)
    {
        ModelActivity model = null;

        for (int i = 0; i < this.listModel.Count; i++)
        {
            if (this.listModel[i].templateID == index)
            {
                return this.listModel[i];
            }
        }

        return model;
    }
    /// <summary>
    /// 有多少数据
    /// </summary>
    public int GetDataCount()
    {
        return allID.Length;
    }
    #endregion
}
