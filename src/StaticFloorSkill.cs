/*
 * Runs a floor's skill unlocks. SetTemplateID parses eight "id|value" columns, lv10 to lv1000,
 * into skill ids and values. Init builds one ModelPassiveSkill per column and applies the first
 * curLockIndex of them, read from the owning ModelFloor; UnlockCurrent then applies the next one.
 * Unlocks past the eighth add no new skill but raise the count of the last one. Every change of
 * the lock index is pushed back through SetSkillIndex, so the floor's copy stays equal.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticFloorSkill : StaticJson<StaticFloorSkill> {

	public StaticFloorSkill() {
	}

	/// <summary>
	/// Floor level that each of the first eight unlocks requires.
	/// </summary>
	public static int[] AllLevel = new int[] {10, 25, 50, 100, 200, 400, 800, 1000};
}

/// <summary>
/// 楼层自己的技能管理
/// </summary>
public class ModelFloorSkill : ModelBase<StaticFloorSkill>
{
	/// <summary>
	/// 当前用哪个技能解锁的楼层
	/// </summary>
	/// <value>The index of the current.</value>
	public int curLockIndex {
		get {
			return mIndex;
		}
		// lastSkillNum counts unlocks beyond the table; for example, index 10 gives 2.
		private set {
			mIndex = value;
			if(mIndex < AllLevel.Length) {
				lastSkillNum = 0;
			} else {
				lastSkillNum = mIndex - AllLevel.Length;
			}
		}
	}

	/// <summary>
	/// 当前技能要求楼层达到的等级
	/// </summary>
	/// <value>The unlock level.</value>
	public int unlockLevel
	{
		get {
			return GetUnlockLevel();
		}
	}

	public int lastSkillNum {get; private set;}

	string[] AllKey = new string[]{"lv10", "lv25", "lv50", "lv100", "lv200", "lv400", "lv800", "lv1000"};
	string[] AllIcon =  new string[]{"icon10","icon25","icon50","icon100","icon200","icon400","icon800","icon1000",};

	private int[] AllLevel {
		get {
			return StaticFloorSkill.AllLevel;
		}
	}


	int mIndex;
	int[] allSkillId;
	float[] allSkillValue;
	public ModelFloor manager;

	public List<ModelPassiveSkill> allSkill = new List<ModelPassiveSkill>();
	public List<ModelPassiveSkill> skills = new List<ModelPassiveSkill>();
	/// <summary>
	/// 用于载入
	/// </summary>
	public void Init(ModelFloor m)
	{
		manager = m;
		SetTemplateID(m.templateID);

		int readCount = m.curLockIndex;

		for (int i = 0; i < allSkillId.Length; i++) {
			ModelPassiveSkill a = new ModelPassiveSkill(allSkillId[i], allSkillValue[i]);
			string icon = GetStr(AllIcon[i]);
			// An icon column of "0" selects the default icon.
			if(icon != "0") {
				a.SetIconRes(icon);
			} else {
				a.SetIconToDefault();
			}
			allSkill.Add(a);
		}

		// Must run after SetTemplateID and the allSkill build above, because InitSkill reads
		// allSkill.
		for (int i = 0; i < readCount; i++) {
			InitSkill(i);
		}
		curLockIndex = readCount;
		manager.SetSkillIndex(curLockIndex);
	}

	public void Reload()
	{
		int readCount = manager.curLockIndex;
		for (int i = 0; i < readCount; i++) {
			InitSkill(i);
		}
		curLockIndex = readCount;
		manager.SetSkillIndex(curLockIndex);
	}

	void InitSkill(int unlockIndex)
	{
		if(unlockIndex < allSkillId.Length) {
			ModelPassiveSkill m = allSkill[unlockIndex];
			skills.Add(m);
			manager.buffModel.AddPassiveSkill(m);
		} else {
			// Past the table, the latest skill is removed, its count raised and then added again,
			// so buffModel picks up the new count.
			ModelPassiveSkill m = skills[skills.Count-1];
			manager.buffModel.RemovePassiveSkill(m);
			m.AddSkillCount();
			manager.buffModel.AddPassiveSkill(m);
		}

	}

	/// <summary>
	/// 能否解锁
	/// </summary>
	public bool CanUnlock(int level) {
		// Example: with curLockIndex 2, the floor needs level 50 or more.
		return level >= unlockLevel;
	}

	/// <summary>
	/// 获取下一个技能等级
	/// </summary>
	/// <returns>The unlock level.</returns>
	int GetUnlockLevel() {
		return GetUnlockLevel(curLockIndex);
	}

	public int GetUnlockLevel(int lockIndex) {
		int len = AllLevel.Length;
		if (lockIndex < len) {
			return AllLevel[lockIndex];
		} else {
			// Index 8 gives level 2000, index 9 gives 3000, and so on.
			return	(lockIndex - len + 2) * 1000;
		}
	}

	public void UnlockCurrent() {
		// The old index selects the skill to apply; the floor is then synced and FloorData is
		// notified.
		int willLockIndex = curLockIndex;
		curLockIndex++;

		InitSkill(willLockIndex);

		manager.SetSkillIndex(curLockIndex);
		
		ZenveRix.LocalString<FloorData,E_Floor>.instance.OnFloorSkillUnlock(manager);
	}

	public override void SetTemplateID (int id)
	{
		base.SetTemplateID(id);
	
		int allCount = AllKey.Length;

		allSkillId = new int[allCount];
		allSkillValue = new float[allCount];

		for (int i = 0; i < allCount; i++)
		{
			string key = AllKey[i];
			string[] strs = GetStr(key).Split('|');
			allSkillId[i] = int.Parse(strs[0]);
			allSkillValue[i] = float.Parse(strs[1]);
		}
	}

	public bool IsUnlockSkill(int index)
	{
		return index < curLockIndex;
	}

 	public static string GetSkill(int id, int level)
	{
		string desc;
		// Levels above 1000 share the "lv1000+" description column; other levels use "lv" plus the
		// level, for example "lv25".
		if(level > 1000) {
			desc = ModelBase<StaticFloorSkill>.GetData(id).GetStr("lv1000+");
		} else {
			desc = ModelBase<StaticFloorSkill>.GetData(id).GetStr("lv" + level);
		}
		return desc;
	}

	/// <summary>
	/// 转生
	/// </summary>
	public void Reborn()
	{
		// Unlike ClearAllSkill, this also removes the applied skills from the floor's buff model.
		for (int i = 0; i < skills.Count; i++) {
			manager.buffModel.RemovePassiveSkill(skills[i]);
		}
		skills.Clear();
		curLockIndex = 0;
	}


	public string GetPreSkillDesc()
	{
		string text = string.Empty;
		if(skills.Count > 0) {
			text = skills[skills.Count -1].GetDesc();
		}
		return text;
	}

	public void ClearAllSkill()
	{
		skills.Clear();
		curLockIndex = 0;
	}
}
