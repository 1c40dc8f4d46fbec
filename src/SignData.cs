/*
 * Stores daily sign-in progress as strings keyed by ED_Sign: the count of days signed and the last
 * sign-in date as ticks. A missing value defaults to "0", which CanSign reads as never signed. The
 * day limit is the activity table's row count. A row counts as taken once SumDays reaches its day
 * number.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ZenveRix;


/// <summary>
/// 存储签到数据
/// </summary>
public class SignData : LocalString<SignData, ED_Sign>
{
    public int MaxCount
    {
        get { return StaticJson<StaticActivity>.Instance().GetDataCount(); }
    }
    /// <summary>
    /// 签到总数
    /// </summary>
    public int SumDays
    {
        get { return GetInt(ED_Sign.SumDays); }
        set { SetData(ED_Sign.SumDays, value.ToString()); }
    }

    protected override string GetDefaultValue(ED_Sign e)
    {
        return "0";
    }

    public bool IsFinished()
    {
        // With 7 rows, for example, signing stops once SumDays reaches 7.
        return SumDays >= MaxCount;
    }
    /// <summary>
    /// 是否能够签到
    /// </summary>
    /// <returns></returns>
    public bool CanSign()
    {
        string lastDate = GetData(ED_Sign.LastDate);
        if (IsFinished())
        {
            return false;
        }
        // "0" is the value from GetDefaultValue, meaning no sign-in has been stored yet.
        if (lastDate == "0")
        {
            return true;
        }
        DateTime now = TimeManager.nowTime;
        DateTime last = TimeManager.GetDateTime(lastDate);
        // Only calendar dates are compared, so a sign-in at 23:59 allows another one a minute
        // later.
        return now.Date > last.Date;
    }

    private bool IsSignedToDay()
    {
        DateTime now = TimeManager.nowTime;
        string strLastDate = GetData(ED_Sign.LastDate);
        DateTime last = TimeManager.GetDateTime(strLastDate);
        return now.Date == last.Date;
    }

    /// <summary>
    /// 是否已经领取
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public bool IsTaken(ModelActivity m)
    {
        return SumDays >= m.indexDay;
    }
    /// <summary>
    /// 是否是当前可以领取的奖励
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public bool IsCurrent(ModelActivity m)
    {
        if (IsSignedToDay())
        {
            // After today's sign-in, the day just signed stays current; before it, the next day is
            // current. With SumDays 3, day 3 is current if today is signed, otherwise day 4.
            return SumDays == m.indexDay;
        }
        return SumDays + 1 == m.indexDay;
    }
    /// <summary>
    /// 进行签到
    /// </summary>
    public void Sign()
    {
        SumDays++;
        // Stores today's midnight as ticks, the format that GetDateTime reads back.
        SetData(ED_Sign.LastDate, TimeManager.nowTime.Date.Ticks.ToString());
    }

    /// <summary>
    /// 获取已经获取了的奖励对象集合
    /// </summary>
    /// <returns></returns>
    public List<ModelActivity> GetHasModels()
    {
        List<ModelActivity> list = StaticJson<StaticActivity>.Instance().listModel;
        // Mathf.Min keeps the loop inside the table even if the stored count exceeds its rows.
        // Only skill rewards are returned, so SignManager can re-add their buffs.
        int count = Mathf.Min(list.Count, SumDays);
        List<ModelActivity> result = new List<ModelActivity>();
        for (int i = 0; i < count; i++)
        {
            if (list[i].IsSkillAward())
            {
                result.Add(list[i]);
            }
        }
        return result;
    }
}
