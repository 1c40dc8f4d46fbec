/*
 * Persisted wish state keyed by ED_Wish: Index holds the wished template id and Time holds the
 * wish moment. Every key defaults to "0", which WishManager treats as no time recorded.
 */
using UnityEngine;
using ZenveRix;
using System;

public class WishData : LocalString<WishData, ED_Wish>
{

    public WishData() { }
    protected override string GetDefaultValue(ED_Wish e)
    {
        return "0";
    }

    public void SetToCanWish()
    {
        SetData(ED_Wish.Index, "0");
        SaveData();
    }

    public void SetAlreadyWish(int index)
    {
        SetData(ED_Wish.Time, TimeManager.GetCurTime().ToString());
        SetData(ED_Wish.Index, index.ToString());
        SaveData();
    }
}
