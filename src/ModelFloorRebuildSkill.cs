/*
 * Defines rebirth skill rolls. Each roll picks a value between a row's min and max and wraps it in
 * a ModelPassiveSkill for the row's skill id. Rolls are saved as "id+value" pairs joined by commas
 * and rebuilt by LoadData, and GetThreeModel draws three distinct rows at random.
 * StaticFloorRebuildSkill exposes the skill column of every row, cached on first read.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticFloorRebuildSkill : StaticJson<StaticFloorRebuildSkill>
{
	public StaticFloorRebuildSkill ()
	{
	}


	List<int> mSkillIds;
	public List<int> skillIds
	{
		get {
			if (mSkillIds == null) {
				mSkillIds = new List<int>();
				for (int i = 0; i < allID.Length; i++) {
					mSkillIds.Add(GetInt(allID[i], "skill"));
				}
			}
			return mSkillIds;
		}
	}
}

/// <summary>
/// 转生技能的值
/// </summary>
public class ModelFloorRebuildSkill : ModelBase<StaticFloorRebuildSkill>
{
	public ModelPassiveSkill modelSkill;
	public ModelFloorRebuildSkill (int id)
	{
		SetTemplateID(id);
		// Integer Random.Range excludes the upper bound, hence Max + 1; for example, min 3 and max
		// 5 can give 3, 4 or 5.
		value = UnityEngine.Random.Range(Min, Max + 1);
		modelSkill = new ModelPassiveSkill(SkillId, value);
	}

	public ModelFloorRebuildSkill(int id, int value)
	{
		SetTemplateID(id);
		this.value = value;
		modelSkill = new ModelPassiveSkill(SkillId, value);
	}

	public int SkillId{
		get {
			return GetInt ("skill");
		}
	}

	int Min
	{
		get {
			return GetInt ("min");
		}
	}

	int Max
	{
		get {
			return GetInt ("max");
		}
	}

	/// <summary>
	/// 当前几率
	/// </summary>
	/// <value>The value.</value>
	public int value{get;private set;}

	/// <summary>
	/// id + 权重
	/// </summary>
	/// <returns>The save string.</returns>
	string ToSaveString()
	{
		return templateID + "+" + value;
	}

	/// <summary>
	/// Example: ids 1 and 2 with values 5 and 7 give "1+5,2+7", and an empty list gives an empty
	/// string.
	/// </summary>
	public static string ToSaveString(List<ModelFloorRebuildSkill> list)
	{
		string str = string.Empty;
		for(int i = 0; i < list.Count;i++)
		{
			str += list[i].ToSaveString();
			if(i != list.Count-1)
			{
				str += ",";
			}
		}
		return str;
	}
	
	public static List<ModelFloorRebuildSkill> LoadData(string str)
	{
		//格式1+1,2+2,3+3
		
		List<ModelFloorRebuildSkill> list = new List<ModelFloorRebuildSkill>();
		
		if(string.IsNullOrEmpty(str)) {
			return list;
		}
		
		// Both branches build the same list; the comma-split loop below also handles a single
		// entry.
		if(!str.Contains(",")) //解析只有一个的情况
		{
			int id = int.Parse(str.Split('+')[0]);
			int value = int.Parse(str.Split('+')[1]);
			ModelFloorRebuildSkill model = new ModelFloorRebuildSkill(id, value);
			list.Add(model);
			return list;
		}
		
		string[] strArr = str.Split(',');
		for(int i = 0; i < strArr.Length;i++)
		{
			int id = int.Parse(strArr[i].Split('+')[0]);
			int value = int.Parse(strArr[i].Split('+')[1]);
			ModelFloorRebuildSkill model = new ModelFloorRebuildSkill(id, value);
			list.Add(model);
		}
		
		return list;
	}

	public static List<ModelFloorRebuildSkill> GetThreeModel()
	{
		int needCount = 3;
		List<ModelFloorRebuildSkill> list = new List<ModelFloorRebuildSkill>();
		
		List<int> allId = new List<int>();
		KMTools.AddRange (allId, StaticJson<StaticFloorRebuildSkill>.Instance ().allID);
		// Removing each pick keeps the three ids distinct, so the table needs at least three rows.
		for(int i =0; i < needCount;i++)
		{
			int randId = allId[UnityEngine.Random.Range(0,allId.Count)];
			allId.Remove(randId);
			ModelFloorRebuildSkill m = new ModelFloorRebuildSkill(randId);
			list.Add(m);
		}
		
		return list;
	}
}
