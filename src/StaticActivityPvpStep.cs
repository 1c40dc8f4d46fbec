/*
 * Loads the PVP rank reward table and builds a ModelActivityPvpStep for each ID, kept in listModel
 * in allID order. UIA_PvpStepCtrl creates one UI row for each entry in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticActivityPvpStep : StaticJson<StaticActivityPvpStep>
{
    public List<ModelActivityPvpStep> listModel = new List<ModelActivityPvpStep>();



    #region ReadData

    public StaticActivityPvpStep() : base()
    {
    }

    protected override void ReadData()
    {
        base.ReadData();

        // The list is filled only here, so it stays empty until ReadData has run.
        for (int i = 0; i < allID.Length; i++)
        {
            ModelActivityPvpStep model = new ModelActivityPvpStep(allID[i]);

            listModel.Add(model);
        }

    }
    #endregion


    #region operator

    /// <summary>
    /// Searches by template ID, not by index, and returns null when the ID is absent.
    /// </summary>
    public ModelActivityPvpStep GetModel(int index)
    {
        ModelActivityPvpStep model = null;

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
