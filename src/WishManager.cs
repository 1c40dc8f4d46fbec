/*
 * Holds the single active wish and its timing. Init restores the stored wish and runs Check.
 * SetWish records a pick and fires eventOnRedPoint; TakeWish clears it. The claim window is the
 * calendar day after the wish day. Once that day ends, Check discards the wish, resets storage and
 * raises isTipWishOutTime.
 */
using UnityEngine;
using System;


//		<summary>
//		永久许愿	   
//		</summary>
public class WishManager : Singleton<WishManager>
{
    public delegate void DelOnRefresh();
    public static DelOnRefresh eventOnRedPoint;
    public ModelActivityWish curWish;

    public bool isTipWishOutTime { get; private set; }
    protected override void Init()
    {
        base.Init();
        int index = ZenveRix.LocalString<WishData, ED_Wish>.instance.GetInt(ED_Wish.Index);
        curWish = StaticJson<StaticActivityWish>.Instance().GetModel(index);
        Check();
    }
    void Start()
    {

    }

    string time
    {
        get
        {
            return ZenveRix.LocalString<WishData, ED_Wish>.instance.GetData(ED_Wish.Time);
        }

    }

    public bool CanWish()
    {
        if (curWish == null)
        {
            return true;
        }

        return false;
    }

    public bool CanWishTime()
    {
        if (time == "0")
        {
            return true;
        }
        return IsGetWishTime();
    }

    /// <summary>
    /// dtMin is midnight of the wish day and dtMax the following midnight. For example, a wish at
    /// 15:00 on day D gives D 00:00 and D+1 00:00.
    /// </summary>
    void OutWishTime(out DateTime dtMin, out DateTime dtMax)
    {
        string a = ZenveRix.LocalString<WishData, ED_Wish>.instance.GetData(ED_Wish.Time);
        var dt = TimeManager.GetDateTime(a).Date;
        dtMin = dt;
        dtMax = dt.AddDays(1);
    }

    bool IsInWishTime()
    {
        DateTime nowTime = TimeManager.nowTime;

        DateTime dtMax, dtMin;
        OutWishTime(out dtMin, out dtMax);
        if (nowTime < dtMax && nowTime > dtMin)
        {
            return true;
        }

        return false;
    }

    public bool IsGetWishTime()
    {
        if (time == "0") { return false; }
        DateTime dtMax, dtMin;
        // The out arguments are in the other order here, so dtMax gets the wish day's midnight and
        // dtMin the next one. After a day is added to each, the test is whether now lies strictly
        // between D+1 00:00 and D+2 00:00.
        OutWishTime(out dtMax, out dtMin);
        DateTime nowTime = TimeManager.nowTime;

        dtMin = dtMin.AddDays(1);
        dtMax = dtMax.AddDays(1);
        if (nowTime < dtMin && nowTime > dtMax)
        {
            return true;
        }

        return false;
    }

    public bool HasWish()
    {
        return curWish != null;
    }

    public void Check()
    {
        if (curWish != null)
        {
            DateTime dt, now;
            // now receives the wish day's midnight and dt the next midnight. With one more day
            // added, a wish from day D expires once now passes D+2 00:00.
            OutWishTime(out now, out dt);
            dt = dt.AddDays(1);
            now = TimeManager.nowTime;
            if (now > dt)
            {
                Debug.Log("当前许愿时间过期 " + (dt.ToString()));
                isTipWishOutTime = true;
                curWish = null;
                ZenveRix.LocalString<WishData, ED_Wish>.instance.SetToCanWish();
            }
        }
    }

    public void TakeWish()
    {
        if (curWish != null)
        {
            curWish = null;
            ZenveRix.LocalString<WishData, ED_Wish>.instance.SetToCanWish();
        }
    }

    public void SetWish(ModelActivityWish model)
    {
        if (curWish == null)
        {
            curWish = model;
            // templateID is saved as the index that Init passes back to GetModel.
            ZenveRix.LocalString<WishData, ED_Wish>.instance.SetAlreadyWish(model.templateID);
            if (eventOnRedPoint != null)
            {
                eventOnRedPoint();
            }
        }
    }

    public bool HasRedPoint()
    {
        // The dot shows when nothing is wished, or when a wish exists and is inside its claim
        // window.
        return CanWish() || (HasWish() && IsGetWishTime());
    }

    [ContextMenu("删除许愿数据")]
    void ClearData()
    {
        ZenveRix.LocalString<WishData, ED_Wish>.instance.ClearData();
        ZenveRix.LocalString<WishData, ED_Wish>.instance.SaveData();
    }

    [ContextMenu("设置了许愿时间")]
    void TestSetTime()
    {
        string a = ZenveRix.LocalString<WishData, ED_Wish>.instance.GetData(ED_Wish.Time);
        DateTime oldTime = TimeManager.GetDateTime(a);
        oldTime = oldTime.AddDays(-1);
        Debug.Log("设置了许愿时间： " + (oldTime.ToString()));
        ZenveRix.LocalString<WishData, ED_Wish>.instance.SetData(ED_Wish.Time, oldTime.Ticks.ToString());
    }
}
