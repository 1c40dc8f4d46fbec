/*
 * Models one bot-accuracy rule. The Perfect, Great and Good weights are read once into
 * oddsComboLevel, and CalcLevel draws a combo grade per event from those weights.
 * StaticVersusBotRule picks which rule to use for each segment.
 */
using System.Collections.Generic;
using UnityEngine;


public class ModelVersusBotRule : ModelBase<StaticVersusBotRule>
{
    /// <summary>
    /// Weights in the order Perfect, Great, Good; this order decides which ComboType each drawn
    /// index maps to.
    /// </summary>
    float[] oddsComboLevel = new float[3];
    public ModelVersusBotRule(int id)
    {
        SetTemplateID(id);

        oddsComboLevel[0] = GetFloat("Perfect");
        oddsComboLevel[1] = GetFloat("Great");
        oddsComboLevel[2] = GetFloat("Good");
    }

    //稀有度
    public float RareMin
    {
        get
        {
            return GetFloat("RareMin");
        }
    }
    public float RareMax
    {
        get
        {
            return GetFloat("RareMax");
        }
    }

    //计算，每段技法中perfect great概率
    public List<ComboType> CalcLevel(int count)
    {
        List<ComboType> list = new List<ComboType>();
        for (int i = 0; i < count; i++)
        {
            list.Add(CalcComboLevel());
        }
        return list;
    }

    private ComboType CalcComboLevel()
    {
        int index = KMTools.Odds(oddsComboLevel);
        // The drawn index 0, 1 or 2 is shifted by one before the cast, so a Perfect pick yields
        // ComboType value 1, not 0.
        return (ComboType)(index+1);
    }

}
