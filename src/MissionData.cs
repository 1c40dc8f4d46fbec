/*
 * Keeps saved state for up to three active missions, in two stores. MissionData holds integers:
 * id, star, count and two random parameters per slot, plus the PVE/PVP star counts and the guide
 * index. MissionStrData holds strings: the box refresh timestamp and each slot's BasicValue
 * progress, written with ToString. Slot indexes 0 to 2 map to members named Mission01 to
 * Mission03. Some methods use a switch for this, and others build the name as "Mission0" + (index
 * + 1) + suffix and pass it to Enum.Parse, so both enums must keep those exact names.
 * OutMissionData reads back what SetMissionData and the SetCount overloads wrote.
 */
using UnityEngine;
using ZenveRix;
using System;

/// <summary>
/// 记录上次每个任务剩余的付费钻石
/// </summary>
public class MissionStrData : LocalString<MissionStrData,E_MissionStrData> 
{
	/// <summary>
	/// In-memory flag only; it is never written through SetData, and MissionData.CanGetBox reads
	/// it.
	/// </summary>
	public bool CanGetBox=false;

	/// <summary>
	/// 记录刷新任务时的时间戳字符串
	/// </summary>
	/// <value>The string record time.</value>
	public string StrRecordTime {
		get {
			return GetData (E_MissionStrData.RefreshTime);
		}
	}

	/// <summary>
	/// 刷新任务box的时间
	/// </summary>
	public void RefreshBoxTime(){
		DateTime ct = TimeManager.GetDateTime (StrRecordTime);
		//当前时间
		DateTime nowtime = TimeManager.nowTime;
		// When a full day or more has passed, this raises the mission box red point and restarts
		// the record at now.
		if ((nowtime - ct).TotalDays>=1) {
			LocalInt<RedPointData,ED_RedPoint>.instance.SetData (ED_RedPoint.MissionBoxHas, 1);
			Debug.Log ("任务时间超过了1天");
			SetData (E_MissionStrData.RefreshTime, nowtime.Ticks.ToString ());
		} else {
			// With less than a day elapsed, the record moves forward exactly 24 hours. For
			// example, a record of 10:00 checked at 20:00 the same day becomes 10:00 the next day.
			ct += new TimeSpan (24, 0, 0);
			SetData (E_MissionStrData.RefreshTime, ct.Ticks.ToString ());
		}
	}

	protected override string GetDefaultValue (E_MissionStrData e)
	{
		if (e == E_MissionStrData.RefreshTime) {
			// Only RefreshTime gets a computed default, the current time from TimeManager; every
			// other key falls back to the base default.
			return TimeManager.GetCurTime ().ToString ();
		} else {
			return base.GetDefaultValue (e);
		}
	}

	public void TestSetMissionStrTime(){
		DateTime ct = TimeManager.nowTime;
		// Putting the record exactly one day back makes the next RefreshBoxTime see TotalDays >= 1
		// and take the reset branch.
		ct -= new TimeSpan (24, 0, 0);
		SetData (E_MissionStrData.RefreshTime, ct.Ticks.ToString ());
	}
}

/// <summary>
/// 任务的本地存档数据
/// </summary>
public class MissionData : LocalInt<MissionData,E_MissionData>
{
	int[] guideIds;
	public MissionData ()
	{
		// The fixed order of guide mission ids, indexed by the stored MissionGuideIndex. For
		// example, index 2 yields 19, and index 6 or more yields 0 from GetGuideMissionId.
		guideIds = new int[6]{ 10,34,19,6,25,30};
	}


	/// <summary>
	/// 判断是否还能继续提升pve的进度
	/// </summary>
	/// <value><c>true</c> if this instance can pve; otherwise, <c>false</c>.</value>
	public bool CanAddPveStep{
		get{
			// True while the stored PVE star count is below the cap configured in the daily box
			// table.
			return GetData (E_MissionData.PVEStarCount) < StaticBountyMissionDailyBox.PveCount;
		}
	}

	/// <summary>
	/// 判断是否还能提升pvp的进度
	/// </summary>
	/// <value><c>true</c> if this instance can add pvp step; otherwise, <c>false</c>.</value>
	public bool CanAddPvpStep{
		get{
			return GetData (E_MissionData.PVPStarCount) < StaticBountyMissionDailyBox.PvpCount;
		}
	}
		
	/// <summary>
	/// Gets a value indicating whether this instance can get box.
	/// </summary>
	/// <value><c>true</c> if this instance can get box; otherwise, <c>false</c>.</value>
	public bool CanGetBox{
		get{
			// The box needs both the PVE and PVP caps reached, plus the in-memory MissionStrData
			// flag.
			return !CanAddPveStep && !CanAddPvpStep && MissionStrData.instance.CanGetBox;
		}
	}

	/// <summary>
	/// 设置mission相关信息
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="id">Identifier.</param>
	/// <param name="star">Star.</param>
	/// <param name="count">Count.</param>
	/// <param name="random01">Random01.</param>
	/// <param name="random02">Random02.</param>
	public void SetMissionData(int index,int id,int star,int count,int random01,int random02,BasicValue ev){
		// Only slots 0 to 2 are written. Any other index logs an error and stores nothing. The
		// integer fields go to this store, and ev goes as a string to the matching MissionStrData
		// count key.
		switch (index) {
		case 0:
			SetData (E_MissionData.Mission01Id, id);
			SetData (E_MissionData.Mission01Star, star);
			SetData (E_MissionData.Mission01Count, count);
			SetData (E_MissionData.Mission01Range01, random01);
			SetData (E_MissionData.Mission01Range02, random02);
			MissionStrData.instance.SetData (E_MissionStrData.Mission01Count, ev.ToString ());
			break;
		case 1:
			SetData (E_MissionData.Mission02Id, id);
			SetData (E_MissionData.Mission02Star, star);
			SetData (E_MissionData.Mission02Count, count);
			SetData (E_MissionData.Mission02Range01, random01);
			SetData (E_MissionData.Mission02Range02, random02);
			MissionStrData.instance.SetData (E_MissionStrData.Mission02Count, ev.ToString ());
			break;
		case 2:
			SetData (E_MissionData.Mission03Id, id);
			SetData (E_MissionData.Mission03Star, star);
			SetData (E_MissionData.Mission03Count, count);
			SetData (E_MissionData.Mission03Range01, random01);
			SetData (E_MissionData.Mission03Range02, random02);
			MissionStrData.instance.SetData (E_MissionStrData.Mission03Count, ev.ToString ());
			break;
		default:
			Debug.LogError ("Set data is error " + index);
			break;
		}
	}
	
	/// <summary>
	/// Only the id is zeroed; star, count and random values stay stored. An id of 0 is what
	/// GetMissionId and MissionItem.Load treat as an empty slot.
	/// </summary>
	public void SetMissionToNull(int index){
		switch (index) {
		case 0:
			SetData (E_MissionData.Mission01Id, 0);

			break;
		case 1:

			SetData (E_MissionData.Mission02Id, 0);

			break;
		case 2:

			SetData (E_MissionData.Mission03Id, 0);

			break;
		default:
			Debug.LogError ("Set data is error " + index);
			break;
		}
	}

	//获取任务id
	public int GetMissionId(int index)
	{
		// An out-of-range index logs an error and returns 0, which callers cannot tell apart from
		// an empty slot.
		int id=0;
		switch (index) {
		case 0:
			id=GetData (E_MissionData.Mission01Id);
			break;
		case 1:
			id=GetData (E_MissionData.Mission02Id);
			break;
		case 2:
			id=GetData (E_MissionData.Mission03Id);
			break;
		default:
			Debug.LogError ("Set data is error " + index);
			break;
		}
		return id;
	}
	
	public void OutMissionData(int index,out int star,out int count,out int random01,out int random02,out BasicValue eatCount){
		// Index 1 gives i = 2, so the keys become "Mission02Star", "Mission02Count" and so on.
		// Unlike the switch-based methods, an index whose name is not an enum member makes
		// Enum.Parse throw instead of logging.
		int i = index + 1;
		string starKey = "Mission0" + i + "Star";
		string countKey = "Mission0" + i + "Count";
		string random01Key = "Mission0" + i + "Range01";
		string random02Key = "Mission0" + i + "Range02";
		star = GetData ((E_MissionData)Enum.Parse (typeof(E_MissionData), starKey));
		count = GetData ((E_MissionData)Enum.Parse (typeof(E_MissionData), countKey));
		random01 = GetData ((E_MissionData)Enum.Parse (typeof(E_MissionData), random01Key));
		random02 = GetData ((E_MissionData)Enum.Parse (typeof(E_MissionData), random02Key));

		//再读取已经吃掉的钻石，因为钻石是有精度的
		string eatCountStr=MissionStrData.instance.GetData((E_MissionStrData)Enum.Parse(typeof(E_MissionStrData),countKey));
		// Parses the string written by SetMissionData or SetCount(int, BasicValue) under the same
		// count key name in MissionStrData.
		eatCount=new BasicValue (eatCountStr);
	}
	/// <summary>
	/// 保存mission的count数据
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="count">Count.</param>
	public void SetCount(int index,int count){
		int i = index + 1;
		string countKey = "Mission0" + i + "Count";
		// Overwrites only the integer count; the BasicValue progress for the slot is kept
		// separately by the other overload.
		SetData ((E_MissionData)Enum.Parse (typeof(E_MissionData), countKey), count);
	}
	/// <summary>
	/// 基本加成的SetCount保存方式
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="ev">Ev.</param>
	public void SetCount(int index,BasicValue ev)
	{
		int i = index + 1;
		string countKey = "Mission0" + i + "Count";
		// Uses the same "Mission0N" + "Count" key name, but in the string store, so it matches
		// what OutMissionData reads as eatCount.
		MissionStrData.instance.SetData ((E_MissionStrData)Enum.Parse (typeof(E_MissionStrData), countKey), ev.ToString());
	}

	int GuideIndex{
		get{
			return GetData (E_MissionData.MissionGuideIndex);
		}
	}
	public bool IsGuideMission(){
		// Guide missions apply while the stored index is below 6, the length of guideIds.
		return GuideIndex < guideIds.Length;
	}
	public int GetGuideMissionId(){
		if (IsGuideMission ()) {
			return guideIds [GuideIndex];
		} else {
			return 0;
		}
	}
}
