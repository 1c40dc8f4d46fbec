/*
 * Loads the music templates into ModelMusic objects and parses each chart's beat strings.
 * StaticMusic.ReadData builds one ModelMusic per template ID and keeps those flagged zeroStep in a
 * separate list. When its template ID is first set, each ModelMusic parses the '4rhythm' column
 * into single-hit start beats and the 'hitqte' column into join, swipe and plain hit QTE lists.
 * GetFactor sums the passive-skill bonuses that match the music's class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 节奏大师音乐的模版配置信息
/// </summary>
public class StaticMusic : StaticJson<StaticMusic>
{
    public Dictionary<int, ModelMusic> dictModel = new Dictionary<int, ModelMusic>();
    public List<ModelMusic> zeroModels = new List<ModelMusic>();
    public static string GetFilePath(int id)
    {
        // For example, id 12 gives the path "Music/12".
        return "Music/" + id;
    }

    protected override void ReadData()
    {
        base.ReadData();
        for (int i = 0; i < allID.Length; i++)
        {
            ModelMusic model = new ModelMusic(allID[i]);
            // Dictionary.Add throws if an ID repeats in allID.
            dictModel.Add(allID[i], model);
            if (model.IsZeroStep)
            {
                zeroModels.Add(model);
            }
        }
    }

    public ModelMusic GetMusic(int id)
    {
        // Unknown IDs return null instead of throwing.
        if (dictModel.ContainsKey(id))
        {
            return dictModel[id];
        }
        return null;
    }
}

public class ModelMusic : ModelBase<StaticMusic>
{
    /// <summary>
    /// 单个拍子击打的集合
    /// </summary>
    public int[] hitBeats;

    //HitQTE，滚动的集合
    public struct MultQte
    {
        public int startBeat;
        public int param;

        public MultQte(int i1, int i2)
        {
            startBeat = i1;
            param = i2;
        }
    }

    /// <summary>
    /// 滑动前的闪烁提示
    /// </summary>
    public List<MultQte> joinQtes = new List<MultQte>();

    /// <summary>
    /// 滑动行为
    /// </summary>
    public List<MultQte> swipeQtes = new List<MultQte>();

    /// <summary>
    /// 不需要触发Event的HitQTE
    /// </summary>
    public List<MultQte> qteBeats = new List<MultQte>();

    public ModelMusic(int id)
    {
        SetTemplateID(id);
    }

    public string Info
    {
        get { return GetStr("info"); }
    }

    public string Iconres
    {
        get { return GetStr("iconres"); }
    }

    public string CdRes
    {
        // Built from the class column, so class 3 gives "cd_3".
        get { return "cd_" + MType; }
    }

    /// <summary>
    /// 4阶评级
    /// </summary>
    public int Diff
    {
        get { return GetInt("dificulty"); }
    }

    /// <summary>
    /// 音乐类型
    /// </summary>
    public int MType
    {
        get { return GetInt("class"); }
    }

    public bool IsZeroStep
    {
        get { return GetInt("zeroStep") == 1; }
    }

    public override void SetTemplateID(int id)
    {
        // Parsing runs only when the ID changes; setting the same ID again keeps the lists already
        // built.
        if (id == templateID)
        {
            return;
        }

        base.SetTemplateID(id);
        Init();
    }

    void Init()
    {
        //填充4拍子
        SetRhy4();
        SetQte();
    }

    void SetQte()
    {
        string qteData = GetStr("hitqte");
        // The value "0" means the music has no QTEs.
        if (qteData == "0")
        {
            return;
        }

        string[] qtes = qteData.Split(',');
        for (int i = 0; i < qtes.Length; i++)
        {
            string strs = qtes[i];
            // The token's format picks the list, tested in this order. A '|' makes a join QTE
            // "start|param", so "12|2" gives (12, 2); a token with both '|' and '-' is still a
            // join.
            if (strs.Contains("|"))
            {
                string[] results = strs.Split('|');
                MultQte qte = new MultQte(int.Parse(results[0]), int.Parse(results[1]));
                joinQtes.Add(qte);
            }
            else if (strs.Contains("-"))
            {
                // A '-' makes a swipe QTE from the number before the dash; param is 1 when an '@'
                // suffix is present and 0 otherwise, so "20-23@1" gives (20, 1) and "20-23" gives
                // (20, 0).
                int index = 0;
                if (strs.Contains("@"))
                {
                    strs = strs.Split('@')[0];
                    index = 1;
                }
                string[] results = strs.Split('-');
                MultQte qte = new MultQte(int.Parse(results[0]), index);
                swipeQtes.Add(qte);
            }
            else if (strs.Contains("@"))
            {
                string[] results = strs.Split('@');
                // An '@' alone gives a hit QTE with the param after it, so "8@2" gives (8, 2); a
                // token that fails to parse is logged with the template ID and token position,
                // then skipped.
                try
                {
                    MultQte qte = new MultQte(int.Parse(results[0]), int.Parse(results[1]));
                    qteBeats.Add(qte);
                }
                catch
                {
                    Debug.LogError("is error " + templateID + "index " + i);
                }
            }
            else
            {
                // A bare number such as "16" is a hit QTE (16, 0).
                MultQte qte = new MultQte(int.Parse(strs), 0);
                qteBeats.Add(qte);
            }
        }
    }

    //获取节拍
    void SetRhy4()
    {
        hitBeats = GetEvents("4rhythm");
    }

    int[] GetEvents(string title)
    {
        string str = GetStr(title);
        // "0" stands for no beats and yields an empty array; otherwise "4,12,20" yields {4, 12,
        // 20}.
        if (str == "0")
        {
            return new int[0];
        }

        string[] strs = str.Split(',');
        int[] hits = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            hits[i] = int.Parse(strs[i]);
        }
        return hits;
    }

    /// <summary>
    /// 根据被动技能获取百分比的剩余
    /// </summary>
    /// <param name="ms"></param>
    /// <returns></returns>
    public float GetFactor(params ModelPassiveSkill[] ms)
    {
        // Adds addValue/100 for each skill whose buff type matches this music's class: class 1 for
        // BuffType.流行舞曲时魅力, 3 for ACG舞曲时魅力, 5 for 复古舞曲时魅力, 2 for 世界舞曲时魅力 and 4 for 电子舞曲时魅力. Two
        // matching skills of 10 and 5 give 0.15, and no arguments give 0.
        float f = 0;
        foreach (var skill in ms)
        {
            if (skill.buffType == BuffType.流行舞曲时魅力)
            {
                if (MType == 1)
                {
                    f += skill.addValue/100f;
                }
            }
            else if (skill.buffType == BuffType.ACG舞曲时魅力)
            {
                if (MType == 3)
                {
                    f += skill.addValue / 100f;
                }
            }
            else if (skill.buffType == BuffType.复古舞曲时魅力)
            {
                if (MType == 5)
                {
                    f += skill.addValue / 100f;
                }
            }
            else if (skill.buffType == BuffType.世界舞曲时魅力)
            {
                if (MType == 2)
                {
                    f += skill.addValue / 100f;
                }
            }
            else if (skill.buffType == BuffType.电子舞曲时魅力)
            {
                if (MType == 4)
                {
                    f += skill.addValue / 100f;
                }
            }
        }
        return f;
    }

}
