using System;
using System.Collections.Generic;
using ZenveRix;

/// <summary>
/// The player's PVP save: the line-up (role ids in Pos1..4, dance ids in ActionPos1..2, "0" when
/// empty), level and exp, stage (20 the lowest, 0 the top) and flowers, the weekly match last settled
/// and the songs newly unlocked.
/// </summary>
public class PVPData : LocalString<PVPData, ED_PvpData>
{
	const int RoleSlots = 4;
	const int ActionSlots = 2;
	const int StartStage = 20;
	/// <summary>Matches run a week each, counted from this Monday.</summary>
	static readonly DateTime matchEpoch = new DateTime(2018, 1, 1);

	public int Flower
	{
		get { return GetInt(ED_PvpData.PVPFlower); }
	}

	public int Stage
	{
		get { return GetInt(ED_PvpData.PVPStage); }
	}

	/// <summary>
	/// The roles on stage in slot order, empty slots left out.
	/// </summary>
	public List<ModelRole> curRoles
	{
		get
		{
			List<ModelRole> list = new List<ModelRole>();
			for (int i = 0; i < RoleSlots; i++)
			{
				ModelRole m = GetRole(i);
				if (m != null)
				{
					list.Add(m);
				}
			}
			return list;
		}
	}

	/// <summary>
	/// The dances set in slot order, empty slots left out.
	/// </summary>
	public List<ModelRoleDance> curActions
	{
		get
		{
			List<ModelRoleDance> list = new List<ModelRoleDance>();
			for (int i = 0; i < ActionSlots; i++)
			{
				ModelRoleDance m = GetAction(i);
				if (m != null)
				{
					list.Add(m);
				}
			}
			return list;
		}
	}

	/// <summary>
	/// The role in slot index (0-3), null when empty.
	/// </summary>
	public ModelRole GetRole(int index)
	{
		int id = GetInt(ED_PvpData.Pos1 + index);
		return id == 0 ? null : RoleData.instance.GetRole(id);
	}

	/// <summary>
	/// The dance in slot index (0-1), null when empty.
	/// </summary>
	public ModelRoleDance GetAction(int index)
	{
		int id = GetInt(ED_PvpData.ActionPos1 + index);
		return id == 0 ? null : StaticRoleDance.Instance().GetModel(id);
	}

	/// <summary>
	/// The animation keys of the dances set, in slot order; with none set yet (the training lessons
	/// come before the first dance card) those of a random dance, as a rival's empty deck gets.
	/// </summary>
	public List<string> GetAcions()
	{
		List<string> keys = new List<string>();
		List<ModelRoleDance> dances = curActions;
		if (dances.Count == 0)
		{
			dances.Add(StaticRoleDance.Instance().GetModel(StaticRoleDance.Instance().GetRandomId()));
		}
		foreach (ModelRoleDance m in dances)
		{
			KMTools.AddRange(keys, m.actions);
		}
		return keys;
	}

	/// <summary>
	/// Puts m (null empties the slot) into role slot index; a slot that already held m takes this
	/// slot's previous role.
	/// </summary>
	public void SetPos(int index, ModelRole m)
	{
		SetSlot(ED_PvpData.Pos1, RoleSlots, index, m == null ? 0 : m.templateID);
	}

	/// <summary>
	/// Puts m (null empties the slot) into dance slot index, swapping like SetPos.
	/// </summary>
	public void SetAction(int index, ModelRoleDance m)
	{
		SetSlot(ED_PvpData.ActionPos1, ActionSlots, index, m == null ? 0 : m.templateID);
	}

	void SetSlot(ED_PvpData first, int count, int index, int id)
	{
		for (int i = 0; i < count; i++)
		{
			if (i != index && id != 0 && GetInt(first + i) == id)
			{
				SetData(first + i, GetData(first + index));
			}
		}
		SetData(first + index, id.ToString());
	}

	public bool HasRole(ModelRole m)
	{
		return InSlots(ED_PvpData.Pos1, RoleSlots, m.templateID);
	}

	public bool IsUseAction(ModelRoleDance m)
	{
		return InSlots(ED_PvpData.ActionPos1, ActionSlots, m.templateID);
	}

	bool InSlots(ED_PvpData first, int count, int id)
	{
		for (int i = 0; i < count; i++)
		{
			if (GetInt(first + i) == id)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsUnlockRoleSlot(int index)
	{
		return StaticVersusRoleLock.IsUnlockRoleSlot(index);
	}

	public string GetLockRoleDesc(int index)
	{
		return StaticVersusRoleLock.UnlockRoleSlotDesc(index);
	}

	/// <summary>
	/// A role given by PVP levels is unlocked once the PVP level reaches the StaticVersus level whose
	/// role it is.
	/// </summary>
	public bool IsUnlockRole(int roleId)
	{
		ModelVersus m = GetUnlockVersus(roleId);
		return m != null && GetInt(ED_PvpData.PVPLevel) >= m.templateID;
	}

	/// <summary>
	/// The PVP level that unlocks the role: a short head text, or the full description.
	/// </summary>
	public string GetUnlockText(int roleId, bool isMain)
	{
		ModelVersus m = GetUnlockVersus(roleId);
		if (m == null)
		{
			return string.Empty;
		}
		return isMain ? "尬舞" + m.templateID + "级" : "尬舞等级达到" + m.templateID + "级解锁";
	}

	ModelVersus GetUnlockVersus(int roleId)
	{
		foreach (ModelVersus m in StaticVersus.Instance().listRoleModel)
		{
			if (m.role == roleId)
			{
				return m;
			}
		}
		return null;
	}

	/// <summary>
	/// The number of the weekly match running now.
	/// </summary>
	public int ClacCurMatchNum()
	{
		return (int)((TimeManager.nowTime - matchEpoch).TotalDays / 7);
	}

	public DateTime GetCurMatchStartTime()
	{
		return matchEpoch.AddDays(ClacCurMatchNum() * 7);
	}

	/// <summary>
	/// When the current match ends and the next begins.
	/// </summary>
	public DateTime GetCurMatchNextTime()
	{
		return GetCurMatchStartTime().AddDays(7);
	}

	/// <summary>
	/// Marks the current match as settled.
	/// </summary>
	public void SetMatchNum()
	{
		SetData(ED_PvpData.GetMatchTimeNum, ClacCurMatchNum().ToString());
	}

	/// <summary>
	/// Songs unlocked by a new best stage and not played yet, oldest first.
	/// </summary>
	public List<int> GetNewMusicIds()
	{
		List<int> ids = new List<int>();
		foreach (string s in GetData(ED_PvpData.NewMusicIds).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			ids.Add(int.Parse(s));
		}
		return ids;
	}

	public void AddNewMusicIds(int[] musicIds)
	{
		List<int> ids = GetNewMusicIds();
		foreach (int id in musicIds)
		{
			if (!ids.Contains(id))
			{
				ids.Add(id);
			}
		}
		SetData(ED_PvpData.NewMusicIds, string.Join(",", ids));
	}

	public void RemoveNewMusicId(int musicId)
	{
		List<int> ids = GetNewMusicIds();
		ids.Remove(musicId);
		SetData(ED_PvpData.NewMusicIds, string.Join(",", ids));
	}

	/// <summary>
	/// A new player starts at the lowest stage, level 0, with the running match counted as settled.
	/// </summary>
	protected override string GetDefaultValue(ED_PvpData e)
	{
		switch (e)
		{
			case ED_PvpData.PVPStage:
			case ED_PvpData.HighStage:
				return StartStage.ToString();
			case ED_PvpData.GetMatchTimeNum:
				return ClacCurMatchNum().ToString();
			case ED_PvpData.LookAdTime:
				return TimeManager.GetCurTime().ToString();
			case ED_PvpData.PVPName:
			case ED_PvpData.NewMusicIds:
			case ED_PvpData.ComboRecord:
				return base.GetDefaultValue(e);
			default:
				return "0";
		}
	}
}
