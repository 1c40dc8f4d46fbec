/*
 * Serves floor resource ids: the first id, a uniformly random id, a name lookup, and a random id
 * not used by the floors before FloorData's needUnlockIndex.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 三个楼层，不同的资源
/// </summary>
public class StaticFloorRes : StaticJson<StaticFloorRes> {

	public StaticFloorRes() {

	}

	/// <summary>
	/// 获取开始id
	/// </summary>
	public int StartId
	{
		get {
			return allID[0];
		}
	}

	/// <summary>
	/// Candidates are all ids, minus the resIds of the first needUnlockIndex floors (capped at the
	/// floor count), minus removeId. Returns 0 when none remain.
	/// </summary>
	public int GetRandomIdByExcludingLocal(int removeId = 0)
	{
		List<int> ids = new List<int>();
		KMTools.AddRange(ids, allID);
		int index = ZenveRix.LocalString<FloorData, E_Floor>.instance.needUnlockIndex;
		if(index > ZenveRix.LocalString<FloorData, E_Floor>.instance.units.Count)
		{
			index = ZenveRix.LocalString<FloorData, E_Floor>.instance.units.Count;
		}

		for(int i = 0; i < index;i++) {
			int id = ZenveRix.LocalString<FloorData, E_Floor>.instance.units[i].resId;
			if(ids.Contains(id)){
				ids.Remove(id);
			}
		}

		if(ids.Contains(removeId)) {
			ids.Remove(removeId);
		}

		if(ids.Count > 0)
		{
			return ids[UnityEngine.Random.Range(0, ids.Count)];
		}
		return 0;
	}

	public int GetRandomId()
	{
		return allID[UnityEngine.Random.Range(0, allID.Length)];
	}

	public string GetName(int id)
	{
		return GetStr(id, "name");
	}
}
