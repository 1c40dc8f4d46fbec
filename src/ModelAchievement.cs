/*
 * Wraps one achievement table row that has up to five tiers. Each tier has a target string, a
 * reward type code and a reward value, read from the columns "value1".."value5", "rewardtype1"..
 * and "rewardvalue1".. . SetTemplateID loads these into arrays whenever the id changes. The
 * step-indexed getters then return a fallback or the last tier when the step is STEP_MAX or more.
 * The current step and progress come from AchievementData.
 */
using UnityEngine;

public class ModelAchievement : ModelBase<StaticAchievement>
{
    public const int STEP_MAX = 5;
    private string[] rewardTargets
    {
        get;
        set;
    }
    private int[] rewardsType
    {
        get;
        set;
    }
    private int[] rewardsValue
    {
        get;
        set;
    }
    public E_Statistic achType
    {
        get;
        private set;
    }
    private string achInfo //info 不要改变
    {
        get { return GetStr("info"); }
    }
    private string achName
    {
        get { return GetStr("name"); }
    }
    public string achInfoByFinished
    {
        get { return GetStr("infofinished"); }
    }
    public bool isShow
    {
        get { return GetInt("show") != 0; }
    }
    public int nextId
    {
        get { return GetInt("before"); }
    }

    public override void SetTemplateID(int id)
    {
        if (id == templateID) return;
        base.SetTemplateID(id);
        // Array index i holds column i+1, so step 0 reads "value1", "rewardtype1" and
        // "rewardvalue1".
        rewardTargets = new string[STEP_MAX];
        rewardsType = new int[STEP_MAX];
        rewardsValue = new int[STEP_MAX];
        for (int i = 0; i < STEP_MAX; i++)
        {
            rewardTargets[i] = GetRewardTarget(i + 1);
            rewardsType[i] = GetRewardType(i + 1);
            rewardsValue[i] = GetRewardValue(i + 1);
        }
        achType = (E_Statistic)GetInt("watchtype");
    }

    public E_AchAward GetMoneyType(int step)
    {
        E_AchAward type = E_AchAward.Gold;
        // A step at or past STEP_MAX means every tier is claimed; the method returns Gold without
        // reading the arrays.
        if (step >= STEP_MAX)
        {
            return type;
        }
        int value = rewardsType[step];
        switch (value)
        {
            case 1: type = E_AchAward.Gold; break;
            case 2: type = E_AchAward.Gem; break;
            case 3: type = E_AchAward.Reborn; break;
            case 4: type = E_AchAward.Action; break;
            case 5: type = E_AchAward.StaticDropBox; break;
            case 6: type = E_AchAward.DropBox; break;
            // Unknown codes are logged and fall back to Gold.
            default: Debug.LogError("don't find tp " + value); break;
        }
        return type;
    }

    public int GetReward(int step)
    {
        if (step >= STEP_MAX)
        {
            return 0;
        }
        return rewardsValue[step];
    }

    public string GetFinishTarget(int step)
    {
        if (step >= STEP_MAX)
        {
            // Past the last tier, the last tier's target is returned; for example, step 7 returns
            // rewardTargets[4].
            return rewardTargets[STEP_MAX - 1];
        }
        return rewardTargets[step];
    }

    public string GetInfo(int step)
    {
        if (step >= STEP_MAX)
        {
            step = STEP_MAX - 1;
        }
        // Replaces the literal text "/n" in the info string with a space and the tier's target.
        // With info "Win/n games" and target "10", the result is "Win 10 games".
        return achInfo.Replace("/n", " " + rewardTargets[step]);
    }

    public string GetName(int step)
    {
        return achName;
    }

    /// <summary>
    /// 获取目标数量的完成比例
    /// 1 完成
    /// 0.5 完成一半
    /// 0 没完成
    /// </summary>
    /// <returns></returns>
    public float GetStagePercent()
    {
        // Progress compares the stored statistic for achType against the target of the current
        // tier.
        int step = ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.GetStep(templateID);

        float p = ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.GetPercent(GetFinishTarget(step), achType);
        return p;
    }

    private string GetRewardTarget(int step)
    {
        return GetStr("value" + step);
    }

    private int GetRewardType(int step)
    {
        return GetInt("rewardtype" + step);
    }

    private int GetRewardValue(int step)
    {
        return GetInt("rewardvalue" + step);
    }


    /// <summary>
    /// 完成所有成就
    /// </summary>
    /// <param name="step"></param>
    /// <returns></returns>
    public bool IsFinishAll(int step)
    {
        // The step counts claimed tiers, so a step of 5 means every tier has been claimed.
        return step >= STEP_MAX;
    }

    public bool IsFinishAll()
    {
        int step = ZenveRix.LocalListString<AchievementData, E_AchievementData>.instance.GetStep(templateID);
        return IsFinishAll(step);
    }
}
