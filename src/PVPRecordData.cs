using System;
using System.Collections.Generic;
using System.Text.Json;
using ZenveRix;

/// <summary>
/// PVP match history. CurRecord holds the match being danced, saved at its start so that a match
/// left by quitting is still recorded on the next start; Record holds the finished ones, oldest
/// first, one JSON text each.
/// </summary>
public class PVPRecordData : LocalListString<PVPRecordData, ED_PvpRecord>
{
	/// <summary>Finished matches kept; the oldest goes first.</summary>
	const int MaxRecords = 10;

	public static event Action<PvpRecordItem> eventAddItem;
	public static event Action<PvpRecordItem> eventRemoveItem;

	public List<PvpRecordItem> listItems { get; private set; } = new List<PvpRecordItem>();

	public override void LoadData()
	{
		base.LoadData();
		ReadItems();
	}

	public override void ExternalLoad(string jsonText)
	{
		base.ExternalLoad(jsonText);
		ReadItems();
	}

	public override void ClearData()
	{
		base.ClearData();
		listItems.Clear();
	}

	void ReadItems()
	{
		listItems.Clear();
		foreach (string json in GetData(ED_PvpRecord.Record))
		{
			listItems.Add(new PvpRecordItem(json));
		}
	}

	/// <summary>
	/// Notes the match about to start: both line-ups and the enemy's name.
	/// </summary>
	public void SetPerRecord()
	{
		PvpRecordItem.Data d = new PvpRecordItem.Data();
		PVPServerData enemy = PVPServerData.instance;
		d.EnemyName = enemy.GetData(ED_ServerData.PVPName);
		foreach (ModelRole m in PVPData.instance.curRoles)
		{
			d.PlayerRoles.Add(m.templateID);
		}
		foreach (ModelRoleDance m in PVPData.instance.curActions)
		{
			d.PlayerActions.Add(m.templateID);
		}
		foreach (ModelRole m in enemy.curRoles)
		{
			if (m != null)
			{
				d.EnemyRoles.Add(m.templateID);
				d.EnemyLevels.Add(m.level);
			}
		}
		foreach (ModelRoleDance m in enemy.GetAllAction())
		{
			if (m != null)
			{
				d.EnemyActions.Add(m.templateID);
			}
		}
		List<string> cur = GetData(ED_PvpRecord.CurRecord);
		cur.Clear();
		cur.Add(JsonSerializer.Serialize(d));
		SaveData();
	}

	/// <summary>
	/// Completes the noted match with the score and flower changes PVPFinishManager settled, adds it
	/// to the history and saves. Nothing happens when no match was noted.
	/// </summary>
	public void SetCurAndSave()
	{
		List<string> cur = GetData(ED_PvpRecord.CurRecord);
		if (cur.Count == 0)
		{
			return;
		}
		PvpRecordItem item = new PvpRecordItem(cur[0]);
		cur.Clear();
		item.Finish(PVPFinishManager.instance.RankScore, PVPFinishManager.instance.Flowers, TimeManager.GetCurTime());
		List<string> records = GetData(ED_PvpRecord.Record);
		records.Add(item.ToJson());
		listItems.Add(item);
		if (eventAddItem != null)
		{
			eventAddItem(item);
		}
		while (listItems.Count > MaxRecords)
		{
			PvpRecordItem old = listItems[0];
			listItems.RemoveAt(0);
			records.RemoveAt(0);
			if (eventRemoveItem != null)
			{
				eventRemoveItem(old);
			}
		}
		SaveData();
	}
}

/// <summary>
/// One PVP match: the enemy's name, both line-ups and the score and flower changes. The enemy's
/// changes mirror the player's: a win takes one flower from the enemy, a loss gives one.
/// </summary>
public class PvpRecordItem
{
	/// <summary>
	/// What is saved: role and dance ids (enemy roles with their levels), the changes and the time.
	/// </summary>
	public class Data
	{
		public string EnemyName { get; set; }
		public int PlayerScoreChange { get; set; }
		public int PlayerFlowerChange { get; set; }
		public long Time { get; set; }
		public List<int> PlayerRoles { get; set; } = new List<int>();
		public List<int> PlayerActions { get; set; } = new List<int>();
		public List<int> EnemyRoles { get; set; } = new List<int>();
		public List<int> EnemyLevels { get; set; } = new List<int>();
		public List<int> EnemyActions { get; set; } = new List<int>();
	}

	Data data;

	public List<ModelRole> RolesPlayer { get; private set; } = new List<ModelRole>();
	public List<ModelRole> RolesEnemy { get; private set; } = new List<ModelRole>();
	public List<ModelRoleDance> ActionsPlayer { get; private set; } = new List<ModelRoleDance>();
	public List<ModelRoleDance> ActionsEnemy { get; private set; } = new List<ModelRoleDance>();

	public PvpRecordItem(string json)
	{
		data = JsonSerializer.Deserialize<Data>(json);
		foreach (int id in data.PlayerRoles)
		{
			RolesPlayer.Add(RoleData.instance.GetRole(id));
		}
		for (int i = 0; i < data.EnemyRoles.Count; i++)
		{
			RolesEnemy.Add(new ModelRole(data.EnemyRoles[i], data.EnemyLevels[i], true));
		}
		foreach (int id in data.PlayerActions)
		{
			ActionsPlayer.Add(StaticRoleDance.Instance().GetModel(id));
		}
		foreach (int id in data.EnemyActions)
		{
			ActionsEnemy.Add(StaticRoleDance.Instance().GetModel(id));
		}
	}

	public string EnemyName
	{
		get { return data.EnemyName; }
	}

	public int PlayerScoreChange
	{
		get { return data.PlayerScoreChange; }
	}

	public int EnemyScoreChange
	{
		get { return -data.PlayerScoreChange; }
	}

	public int PlayerFlowerChange
	{
		get { return data.PlayerFlowerChange; }
	}

	public int EnemyFlowerChange
	{
		get { return data.PlayerScoreChange > 0 || data.PlayerFlowerChange > 0 ? -1 : 1; }
	}

	/// <summary>
	/// When the match ended, in DateTime ticks.
	/// </summary>
	public long Time
	{
		get { return data.Time; }
	}

	public void Finish(int scoreChange, int flowerChange, long time)
	{
		data.PlayerScoreChange = scoreChange;
		data.PlayerFlowerChange = flowerChange;
		data.Time = time;
	}

	public string ToJson()
	{
		return JsonSerializer.Serialize(data);
	}
}
