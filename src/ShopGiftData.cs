// 特惠礼包
using UnityEngine;
using ZenveRix;

public class ShopGiftData : LocalString<ShopGiftData, ED_ShopGift>
{

	/// <summary>
	/// Any non-empty stored value counts as having received the first gift.
	/// </summary>
	public bool IsGetFirstGift ()
	{
		return GetData (ED_ShopGift.IsGetFirstGift) != string.Empty;
	}
	protected override string GetDefaultValue (ED_ShopGift e)
	{
		// Counters and refresh times default to "0", and NoGiftDay defaults to today's day of the
		// month. Other keys use the base default.
		switch (e) {
		case ED_ShopGift.OtherBuyCount:
		case ED_ShopGift.RefreshTimeId2:
		case ED_ShopGift.RefreshTimeId3:
		case ED_ShopGift.RefreshTimeId4:
		case ED_ShopGift.RefreshTimeId5:
		case ED_ShopGift.RefreshTimeId6:
		case ED_ShopGift.RefreshTimeId7:
		case ED_ShopGift.RefreshTimeId8:
		case ED_ShopGift.RefreshTimeId9:
		case ED_ShopGift.RefreshTimeId10:
		case ED_ShopGift.RefreshTimeId11:
		case ED_ShopGift.RefreshTimeId12:
		case ED_ShopGift.RefreshTimeId13:
		case ED_ShopGift.RefreshTimeId14:
		case ED_ShopGift.RefreshTimeId15:
		case ED_ShopGift.RefreshTimeId16:
		case ED_ShopGift.RefreshTimeId17:
		case ED_ShopGift.RefreshTimeId18:
		case ED_ShopGift.RefreshTimeId19:
		case ED_ShopGift.RefreshTimeId20:
		case ED_ShopGift.IsLastRefreshed:
			return 0.ToString ();
		case ED_ShopGift.NoGiftDay:
			return TimeManager.nowTime.Day.ToString ();
		default:
			return base.GetDefaultValue (e);
		}
	}

	public void ShowOtherGift (int id, int roleId)
	{
		// Records the day, gift id and role, and resets the buy count. When the id is non-zero, it
		// also flags and saves the shop red point. The start time is stamped last.
		SetData (ED_ShopGift.NoGiftDay, TimeManager.nowTime.Day.ToString ());
		SetData (ED_ShopGift.OtherId, id.ToString ());
		SetData (ED_ShopGift.OtherParam01, roleId.ToString ());
		SetData (ED_ShopGift.OtherBuyCount, "0");
		Debug.Log ("保存了其它礼包的角色： " + roleId);
		if (id != 0) {
			LocalInt<RedPointData, ED_RedPoint>.instance.SetData (ED_RedPoint.ShopNewItem, 1);
			LocalInt<RedPointData, ED_RedPoint>.instance.SaveData ();
		}

		SetData (ED_ShopGift.OtherStartTime, TimeManager.GetCurTime ().ToString ());
	}
	public void OpenOtherGift (int id)
	{
		// The key is built from the id, so 3 gives RefreshTimeId3; the id must therefore name an
		// existing member. The current time is stored under that key.
		string info = "RefreshTimeId" + id;
		ED_ShopGift eid = KMTools.StringToEnum<ED_ShopGift> (info);
		SetData (eid, TimeManager.GetCurTime ().ToString ());
	}
	/// <summary>
	///限时礼包
	/// </summary>
	/// <param name="id">礼包ID</param>
	/// <param name="time">设置过期时间</param>
	public void SetTimeOverGift (int id, string time)
	{
		// Uses the same key mapping as OpenOtherGift, but stores the time the caller supplies.
		string info = "RefreshTimeId" + id;
		ED_ShopGift eid = KMTools.StringToEnum<ED_ShopGift> (info);
		SetData (eid, time);
	}
}
