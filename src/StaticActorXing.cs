/*
 * Loads a table through StaticJson and flattens every cell except column 0 of each row into
 * allString. GetRandom returns one entry chosen uniformly at random.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StaticActorXing : StaticJson<StaticActorXing>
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
    /// <summary>
    ///  随机在文件中取一个
    /// </summary>
    /// <returns></returns>
    public string GetRandom()
    {
        // Random.Range with ints excludes the upper bound, so the index stays in range; on an
        // empty list the indexer throws.
        return allString[UnityEngine.Random.Range(0, allString.Count)];
    }

}
