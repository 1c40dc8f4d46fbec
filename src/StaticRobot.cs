/*
 * Loads the robot table and, after the base load has filled allID, adds one ModelRobot per ID to
 * listModel in allID order.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticRobot : StaticJson<StaticRobot>
{
    public List<ModelRobot> listModel = new List<ModelRobot>();

    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            listModel.Add(new ModelRobot(allID[i]));
        }
    }
}
