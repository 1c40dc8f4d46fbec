/*
 * Maps each template's "model" string to its "delay" float at load time and answers lookups by
 * that string, returning 0 for an unknown model.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 不同country 因为音乐类型不一样 所以打击延迟需要做不同的处理
/// </summary>
public class StaticMusicDelay : StaticJson<StaticMusicDelay>
{
    public Dictionary<string, float> dictDelay = new Dictionary<string, float>();

    protected override void ReadData()
    {
        base.ReadData();

        for (int i = 0; i < allID.Length; i++)
        {
            // Add throws if two templates share a model string.
            dictDelay.Add(GetStr(allID[i], "model"), GetFloat(allID[i], "delay"));
        }
    }

    /// <summary>
    /// 根据分支获取相应时间
    /// </summary>
    /// <param name="model"></param>
    /// <returns></returns>
    public float GetDelay(string model)
    {
        if (dictDelay.ContainsKey(model))
        {
            return dictDelay[model];
        }
        return 0;
    }
}
