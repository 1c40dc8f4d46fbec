/*
 * Keeps month-card state as two tick strings in hero data: the purchase time and the time of the
 * last daily claim, both aligned to the 5:00 daily reset. TakeMonthCard drops the one-time gems
 * and, when IsMainTime holds, records the purchase. TakeToDay records a claim and drops the daily
 * gems. CanBuy, CanGetToday, IsLastDay, NextGetTime and GetSurplusTime derive state from those
 * stamps and TimeManager.nowTime. CheckRedPoint runs after each take to update the shop red point.
 */
using System;
using ZenveRix;
using UnityEngine;

public class ShopMonthCardManager : MonoBehaviour {

    /// <summary>
    /// SendHour matches the hour 5 written literally in the reset-time arithmetic below.
    /// </summary>
    public const string ProId = "MonthCardFix30";
    public const int LimitDays = 30;
    public const int Price_RMB = 30;
    public const int SendHour = 5;
    public const int DiamondOnce = 1300;
    public const int ShowCountOnce = 50;
    public const int AreaOnce = 80;
    public const int DiamondPerDay = 150;
    public const int ShowCountPerDay = 30;
    public const int AreaPerDay = 40;

    /// <summary>
    /// Raw stored purchase ticks. The string "0" means no card has been bought.
    /// </summary>
    public static string BuyTimeStr{
        get {
            return ZenveRix.LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.BuyMonthCardTime);
        }
    }


    public static DateTime MainTime
    {
        get
        {
            // Fixed moment that IsMainTime compares the clock against.
            DateTime date = new DateTime(2018, 5, 5);
            return date;
        }
    }

    public static bool IsMainTime
    {
        get
        {
            // Returns false whenever the online-time flag is false, whatever the clock says.
            if(AV_Manager.IsOnlineTime==false) {
                return false;
            }
            return TimeManager.nowTime >= MainTime;
        }
    }

    void Start () {
		
	}

    /// <summary>
    /// 是否购买月卡
    /// </summary>
    /// <returns></returns>
    public static bool HasBuy()
    {
        // Any value other than exactly "0" is treated as ticks and parsed by GetBuyTime.
        return BuyTimeStr != "0";
    }

    public static DateTime GetBuyTime()
    {
        return TimeManager.GetDateTime(BuyTimeStr);
    }

    public static bool CanBuy()
    {
        if(!HasBuy()) {
            return true;
        }
        // The card counts as expired after 30 whole days. Bought at 05:00 on day 1, at 05:00 on
        // day 31 the span is 30 days and CanBuy returns true; at 04:59 it is 29 days and CanBuy
        // returns false.
        DateTime buyTime = GetBuyTime();
        DateTime nowTime=TimeManager.nowTime;
        TimeSpan timeSpan=nowTime-buyTime;
        if(timeSpan.Days>=30) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否是最终领取日
    /// </summary>
    /// <returns></returns>
    public static bool IsLastDay()
    {
        // True when the last claim fell 29 whole days after purchase and today's reward has
        // already been taken.
        DateTime buyTime = GetBuyTime();
        DateTime getTime = LastGetTime();
        TimeSpan timeSpan = getTime - buyTime;
        if(timeSpan.Days==29 && CanGetToday()==false ) {
            return true;
        }
        return false;
    }

    public static bool CanGetToday()
    {
        DateTime getTime = LastGetTime();
        DateTime nowTime = TimeManager.nowTime;
        // A reward day starts at 05:00. At 03:00 on day 10 the window is day 9 05:00 up to day 10
        // 05:00.
        DateTime lStartTime = nowTime.Date.AddHours(5);
        if(nowTime.Hour<5) {
            lStartTime = lStartTime.AddDays(-1);
        }

        // A claim inside the current window means today's reward is already taken.
        if(getTime>= lStartTime && getTime< lStartTime.AddDays(1)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 下一次领取月卡奖励的下一次时间
    /// </summary>
    /// <returns></returns>
    public static DateTime NextGetTime()
    {
        DateTime nowTime=TimeManager.nowTime;
        DateTime reTime = nowTime.Date;
        // Returns the next 05:00. At exactly 05:00 the hour is already 5, so the answer is the
        // following day's 05:00.
        if (nowTime.Hour >= 5)
        {
            reTime=reTime.AddDays(1).AddHours(5);
        }
        else {
            reTime = reTime.AddHours(5);
        }
        return reTime;
    }

    /// <summary>
    /// 月卡最后一次领取时间
    /// </summary>
    /// <returns></returns>
    public static DateTime LastGetTime()
    {
        return TimeManager.GetDateTime(LocalString<HeroData, E_HeroAttribute>.instance.GetData(E_HeroAttribute.LastGetMonthCardAwardTime));
    }

    /// <summary>
    /// 领取月卡
    /// </summary>
    /// <param name="pos"></param>
    public static void TakeMonthCard(Vector3 pos)
    {
        if(IsMainTime)
        {
            // Stores the purchase as the most recent 05:00 so that day spans count from reset
            // boundaries. A purchase at 04:30 is stamped as the previous day's 05:00.
            DateTime lTime = TimeManager.nowTime.Date.AddHours(5);
            if (lTime > TimeManager.nowTime)
                lTime = lTime.AddDays(-1);
            LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.BuyMonthCardTime, lTime.Ticks.ToString());
            DropCtrl.Draw(DropType.Gem, DiamondOnce, ShowCountOnce, pos, true, 80f);
        }
        else {
            // This branch writes no purchase time, so HasBuy stays as it was.
            DropCtrl.Draw(DropType.Gem, 1500, 58, pos, true, 80f);
        }
        // Adds the RMB spend in both branches.
        LocalString<StatisticsData, E_Statistic>.instance.AddInt(E_Statistic.RMBCount, Price_RMB);
        LocalString<StatisticsData, E_Statistic>.instance.SaveData();
        CheckRedPoint();
    }

    /// <summary>
    /// 领取每日
    /// </summary>
    /// <param name="pos"></param>
    public static void TakeToDay(Vector3 pos)
    {
        // Uses the same alignment as the purchase, so the stamp falls at the start of the window
        // that CanGetToday checks.
        DateTime lTime = TimeManager.nowTime.Date.AddHours(5);
        if (lTime > TimeManager.nowTime)
            lTime = lTime.AddDays(-1);
        LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.LastGetMonthCardAwardTime, lTime.Ticks.ToString());
        DropCtrl.Draw(DropType.Gem, DiamondPerDay, ShowCountPerDay, pos, true, 40f);
        CheckRedPoint();
    }

    /// <summary>
    /// 获得剩余时间 时分秒
    /// </summary>
    /// <returns></returns>
    public static TimeSpan GetSurplusTime()
    {
        // Measures from today's 05:00 rather than the current moment, so the result is in whole
        // days. A card bought three reset days ago shows 27 days left.
        DateTime nowTime = TimeManager.nowTime.Date.AddHours(5);
        DateTime getTime = GetBuyTime();
        DateTime passTime = getTime.AddDays(30);
        return passTime - nowTime;
    }

    /// <summary>
    /// 仅供测试
    /// </summary>
    public static void TestSetTime()
    {
        // Moves both stamps back one day, which has the same effect as a day passing.
        DateTime buyTime = GetBuyTime();
        DateTime getTime = LastGetTime();
        buyTime = buyTime.AddDays(-1);
        getTime = getTime.AddDays(-1);
        LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.BuyMonthCardTime, buyTime.Ticks.ToString());
        LocalString<HeroData, E_HeroAttribute>.instance.SetData(E_HeroAttribute.LastGetMonthCardAwardTime, getTime.Ticks.ToString());
        Debug.Log("设置购买时间：" + buyTime + " 设置上次领取时间：" + getTime);
    }

    public static void CheckRedPoint()
    {
        int v = 0;
        // Lit only when a card is active and today's reward is unclaimed. With no card, CanBuy is
        // true and the value stays 0.
        if (!CanBuy() && CanGetToday())
        {
            v = 1;
        }
        ZenveRix.LocalInt<RedPointData, ED_RedPoint>.instance.SetData(ED_RedPoint.ShopMonthCard, v);
    }

    #region Debug

    public void KMDebug()
    {
        Debug.Log(" ---------KMDebug----------", gameObject);
    }

    public void KMEditor()
    {
        Debug.Log(" ---------KMEditor----------", gameObject);
    }
    #endregion


}
