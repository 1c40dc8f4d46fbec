/*
 * Loads the bot rules and simulates an opponent's combo grades. Each call to CalcComboLevels
 * re-rolls a weight per rule, picks one rule per 24-event segment, and appends that rule's 24
 * grades.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class StaticVersusBotRule : StaticJson<StaticVersusBotRule>
{
    public List<ModelVersusBotRule> listModel = new List<ModelVersusBotRule>();

    /// <summary>
    /// Weights for rules 1 to 5 at indexes 0 to 4; SetRare overwrites them on every CalcComboLevels
    /// call.
    /// </summary>
    public float[] odds = new float[5];
    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            listModel.Add(new ModelVersusBotRule(allID[i]));
        }
    }

    public ModelVersusBotRule GetModel(int id)
    {
        for (int i = 0; i < listModel.Count; i++)
        {
            if (listModel[i].templateID == id)
            {
                return listModel[i];
            }
        }
        return null;
    }

    void SetRare()
    {
        float sumRandew = 0;
        ModelVersusBotRule model = GetModel(2);
        // Rules 2 to 5 each get a random weight between their RareMin and RareMax.
        odds[1] = Random.Range(model.RareMin, model.RareMax);
        sumRandew += odds[1];

        model = GetModel(3);
        odds[2] = Random.Range(model.RareMin, model.RareMax);
        sumRandew += odds[2];

        model = GetModel(4);
        odds[3] = Random.Range(model.RareMin, model.RareMax);
        sumRandew += odds[3];

        model = GetModel(5);
        odds[4] = Random.Range(model.RareMin, model.RareMax);
        sumRandew += odds[4];

        // Rule 1 gets half of what the other four leave below 100; if they sum to 60, odds[0] is
        // 20.
        odds[0] = (100 - sumRandew) / 2;
    }

    public List<ComboType> CalcComboLevels(int sumEvents)
    {
        SetRare();
        List<ComboType> datas = new List<ComboType>();
        // The segment count rounds up by a whole segment, so the list always exceeds sumEvents.
        // For example, 50 events give 3 segments and 72 grades, and 48 events also give 72.
        int allCount = sumEvents / 24 + 1;
        //计算敌方对每一段的结果
        for (int i = 0; i < allCount; i++)
        {
            //敌方本段的bot ID
            int botId = KMTools.Odds(odds) + 1;
            var m = GetModel(botId);
            KMTools.AddRange(datas, m.CalcLevel(24));//读表是 20.2 程序 这里用24 
        }
        return datas;
    }
}
