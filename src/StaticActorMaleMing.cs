/*
 * Loads a table through StaticJson and collects every cell except column 0 of each row into
 * allString. GetRandom picks one entry uniformly at random.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StaticActorMaleMing : StaticJson<StaticActorMaleMing>
{
    public List<string> allString = new List<string>();
    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < _DataArray.GetLength(0); i++)
        {
            for (int j = 1; j < _DataArray.GetLength(1); j++)
            {
                allString.Add(_DataArray[i, j]);
            }
        }
    }
    public string GetRandom()
    {
        // The integer upper bound is exclusive; an empty list throws.
        return allString[UnityEngine.Random.Range(0, allString.Count)];
    }

}
