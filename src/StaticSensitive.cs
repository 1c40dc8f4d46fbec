/*
 * Loads the "n" column of every row into words and checks player text against that list. When a
 * check fails, the offending text is left in the static lastFeiFa.
 */
using System;
using System.Collections.Generic;
using ZenveRix;
using UnityEngine;

public class StaticSensitive : StaticJson<StaticSensitive>
{
    public List<string> words = new List<string>();
    public static string lastFeiFa = string.Empty;

    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            words.Add(GetStr(allID[i], "n"));
        }

    }

    public bool CanUseWord(string str)
    {
        // An exact match stores the whole input in lastFeiFa. Otherwise the first word found
        // anywhere inside the input is stored: the word "ab" inside "xaby" rejects it with
        // lastFeiFa set to "ab". An empty word list accepts everything.
        bool isOk = !words.Contains(str);
        if (isOk)
        {
            //在字符串中只要有一部分与敏感词汇完全相同，就判断为非法字符串
            for (int i = 0; i < words.Count; i++)
            {
                if (str.Contains(words[i]))
                {
                    lastFeiFa = words[i];
                    return false;
                }
            }
            return true;
        }
        lastFeiFa = str;
        return false;
    }
}
