/*
 * Tracks achievement progress as a list of strings, one per template ID, each holding the ID
 * followed by a two-digit step. It also keeps a red-point flag for each statistic type. Init
 * builds one ModelAchievement per template ID and subscribes to statistic updates. On each update,
 * EventCheckRedPoint raises a type's flag when the nearest unfinished achievement of that type
 * reaches its stage goal. AddStep advances the stored step, lets LocalCheckRedPoint clear the
 * flag, bumps the finished-achievement statistic and raises eventOnTakeAward, while hasRedPoint
 * and the static events report flag changes to listeners.
 */
using System.Collections.Generic;
using ZenveRix;
using UnityEngine;

public class AchievementData : LocalListString<
    AchievementData, E_AchievementData>
{
    public delegate void DelOnAchGet();
    /// <summary>
    /// Raised at the end of AddStep, after progress and statistics have been updated.
    /// </summary>
    public static DelOnAchGet eventOnTakeAward;

    public List<ModelAchievement> aItems = new List<ModelAchievement>();
    /// <summary>
    /// Guards Init so models are built and the statistics handler is registered only once per
    /// instance.
    /// </summary>
    private bool isInit;
    //红点相关
    public delegate void DelOnRedPoint(E_Statistic e, bool has);
    public static DelHasRedPoint eventHasRedPoint;
    public delegate void DelHasRedPoint(bool has);
    bool mHasRedPoint;
    public static DelOnRedPoint eventOnRedPoint;
    //每个成就类型是否有红点情况
    Dictionary<E_Statistic, bool> dictRedPoint = new Dictionary<E_Statistic, bool>();

    public override void LoadData()
    {
        base.LoadData();
        // Init does its work only on the first load, and later LoadData calls reload just the base
        // data.
        Init();
    }

    public void Init()
    {
        if (!isInit)
        {
            isInit = true;
            // Models follow the order of allID, and GetModelByCurrent takes the first model of a
            // type as the start of its chain.
            int[] ary = StaticJson<StaticAchievement>.Instance().allID;
            for (int i = 0; i < ary.Length; i++)
            {
                ModelAchievement m = new ModelAchievement();
                m.SetTemplateID(ary[i]);
                aItems.Add(m);
            }
            InitRedPoint();
        }
    }

    protected override List<string> GetDefaultValue(E_AchievementData e)
    {
        var ary = new List<string>();
        switch (e)
        {
            case E_AchievementData.Achievement:
                int[] allID = StaticJson<StaticAchievement>.Instance().allID;
                for (int i = 0; i < allID.Length; i++)
                {
                    // Each default entry is the template ID followed by step "00", so ID 1001
                    // becomes "100100".
                    ary.Add(allID[i] + "00");
                }
                break;
        }
        return ary;
    }

    protected string GetLocalData(int id)
    {
        List<string> ary = GetData(E_AchievementData.Achievement);
        for (int i = 0; i < ary.Count; i++)
        {
            // Drops the two step digits to recover the ID, so "100103" gives 1001.
            string idStr = ary[i].Substring(0, ary[i].Length - 2);
            int result = 0;
            if (int.TryParse(idStr, out result))
            {
                if (result == id)
                {
                    return ary[i];
                }
            }
            else
            {
                Debug.LogError("the string is " + ary[i] + " parse error " + id);
            }
        }
        Debug.Log("Don't find id " + id);
        //找不到就使用默认值
        string szDef = id + "00";
        // A missing ID gets a fresh entry at step 0, so a later SetLocalData call for it finds the
        // entry.
        AddItem(E_AchievementData.Achievement, szDef);
        return szDef;
    }

    protected void SetLocalData(int id, int step)
    {
        List<string> ary = GetData(E_AchievementData.Achievement);
        for (int i = 0; i < ary.Count; i++)
        {
            string idStr = ary[i].Substring(0, ary[i].Length - 2);
            int result = int.Parse(idStr);
            if (result == id)
            {
                string szStep = string.Empty;
                // Pads single-digit steps so the step fills the last two characters: ID 1001 at
                // step 3 is stored as "100103".
                if (step < 10)
                {
                    szStep = "0";
                }
                // Overwrites the entry in place in the base class's dict, and the loop stops at
                // the first matching ID.
                dict[E_AchievementData.Achievement][i] = id + szStep + step;
                break;
            }
        }
    }

    public int GetStep(int id)
    {
        string szLocalData = GetLocalData(id);
        // The last two characters are the step, so "100103" yields 3.
        string idStep = szLocalData.Substring(szLocalData.Length - 2);
        return int.Parse(idStep);
    }

    public void AddStep(int id)
    {
        int currentStep = GetStep(id);
        currentStep++;
        SetLocalData(id, currentStep);
        // Runs after SetLocalData so the red-point check sees the new step.
        LocalCheckRedPoint(id);
        //add data
        StatisticsData.instance.AddInt(E_Statistic.FinishedAchievementCount, 1);
        StatisticsData.instance.SaveData();
        //刷新
        if (eventOnTakeAward != null)
            eventOnTakeAward.Invoke();
    }

    //取得完成进度
    public float GetPercent(string maxStr, E_Statistic e)
    {
        float r = 0;
        string currentStr = StatisticsData.instance.GetData(e);
        // CollectGoldCount and AutoAtkSpeed are divided as BasicValue, and other types are parsed
        // as int. The ratio is not clamped, so progress past the goal gives more than 1.
        switch (e)
        {
            case E_Statistic.CollectGoldCount:
            case E_Statistic.AutoAtkSpeed:
                BasicValue current = new BasicValue(currentStr);
                BasicValue max = new BasicValue(maxStr);
                r = (float)(current / max);
                break;
            case E_Statistic.FinishedPvpStep:
                if (int.Parse(currentStr) == 0)
                {
                    return 0;
                }

                // For FinishedPvpStep a smaller nonzero value counts as reaching the goal: current
                // 3 against goal 5 gives 1, and current 7 gives 0.
                if (int.Parse(currentStr) <= int.Parse(maxStr))
                {
                    r = 1;
                }
                else
                {
                    r = 0;
                }
                break;
            default:
                // Integer ratio taken as a float, for example 3 of 10 gives 0.3.
                r = 1f * int.Parse(currentStr) / int.Parse(maxStr);
                break;
        }
        return r;
    }

    public bool hasRedPoint
    {
        get
        {
            return mHasRedPoint;
        }
        // Listeners of eventHasRedPoint are called only when the value actually changes.
        private set
        {
            if (mHasRedPoint != value)
            {
                mHasRedPoint = value;
                if (eventHasRedPoint != null)
                {
                    eventHasRedPoint.Invoke(mHasRedPoint);
                }
            }
        }
    }

    void InitRedPoint()
    {
        // Adds one false entry per distinct achievement type, and EventCheckRedPoint ignores types
        // that have no entry.
        dictRedPoint.Clear();
        //初始化属性 并且注册事件、
        for (int i = 0; i < aItems.Count; i++)
        {
            //这里也对进度表现做了简化 只取基础的前提 对其进行否是完成的红点表现
            if (!dictRedPoint.ContainsKey(aItems[i].achType))
            {
                dictRedPoint.Add(aItems[i].achType, false);
            }
        }
        StatisticsData.eventOnValue += EventCheckRedPoint; //对应事件
        // Hands the handler to RefreshEvent right after subscribing. Since Init guards this
        // method, the subscription is not repeated.
        StatisticsData.instance.RefreshEvent(EventCheckRedPoint);
    }

    void EventCheckRedPoint(E_Statistic e, string value)
    {
        if (!dictRedPoint.ContainsKey(e))
        {
            return;
        }
        // Once a flag is set it stays until LocalCheckRedPoint clears it, so further updates for
        // that type are skipped.
        if (dictRedPoint[e])
        {
            return;
        }
        ModelAchievement model = GetModelByCurrent(e);
        if (model != null)
        {
            // Flags the type only when the nearest unfinished achievement has reached its stage
            // goal and the chain is not fully done.
            if (model.GetStagePercent() >= 1 && !model.IsFinishAll())
            {
                dictRedPoint[e] = true;
                hasRedPoint = true;
                if (eventOnRedPoint != null)
                {
                    eventOnRedPoint.Invoke(e, true);
                }
            }
        }
    }

    void LocalCheckRedPoint(int id)
    {
        ModelAchievement model = GetModel(id);
        if (model == null)
        {
            return;
        }
        E_Statistic e = model.achType;
        // Clears the flag when the stage falls short of its goal or the chain is complete. The
        // overall flag is then recomputed as true if any type is still flagged.
        if (dictRedPoint[e])
        {
            if (model.GetStagePercent() < 1 || model.IsFinishAll())
            {
                dictRedPoint[e] = false;
                bool r = false;
                foreach (var v in dictRedPoint.Values)
                {
                    if (v)
                    {
                        r = true;
                        break;
                    }
                }
                hasRedPoint = r;
                if (eventOnRedPoint != null)
                {
                    eventOnRedPoint.Invoke(e, false);
                }
            }
        }
    }

    public ModelAchievement GetModel(int id)
    {
        for (int i = 0; i < aItems.Count; i++)
        {
            if (aItems[i].templateID == id)
            {
                return aItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据成就类型获取当前完成进度最近的那一个成就
    /// </summary>
    /// <returns>The model by current.</returns>
    /// <param name="e">E.</param>
    public ModelAchievement GetModelByCurrent(E_Statistic e)
    {
        ModelAchievement r = null;
        for (int i = 0; i < aItems.Count; i++)
        {
            if (aItems[i].achType == e)
            {
                r = aItems[i];
                break;
            }
        }
        // Walks the nextId chain past fully finished achievements, stopping at the first
        // unfinished one or at the last link, whose nextId is 0.
        while (r.nextId != 0)
        {
            if (r.IsFinishAll())
            {
                r = GetModel(r.nextId);
            }
            else
            {
                break;
            }
        }
        return r;
    }

    public override void ClearData()
    {
        base.ClearData();
        // Resets the overall flag through the setter, which notifies listeners if it was set.
        hasRedPoint = false;
    }
}
