/*
 * On loading the table, groups every mission id by its watchtype into a static dictionary and
 * builds a list of the distinct types. GetRangeId then picks a random type that the given ids do
 * not already use, followed by a random id of that type.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenveRix;

public class StaticBountyMission : StaticJson<StaticBountyMission>
{
	/// <summary>
	/// 不同任务种类的表
	/// </summary>
	List<MissionType> mTypes=new List<MissionType>();
	/// <summary>
	/// 按任务id区分任务种类，key：任务类型，values：id列表
	/// </summary>
	public static Dictionary<MissionType,List<int>> dictTypeToIds=new Dictionary<MissionType, List<int>>();
	public static List<MissionType> allType{
		get{ 
			return Instance ().mTypes;
		}
	}

	protected override void ReadData ()
	{
		base.ReadData ();
		// Every id in the table is classified, so every type present gets at least one id.
		for (int i = 0; i < this.allID.Length; i++) {
			int id = this.allID [i];
			AddTypeToDict (GetMissionType (id), id);
		}
	}
	/// <summary>
	/// 将不同任务类型分类处理
	/// </summary>
	/// <param name="tp">Tp.</param>
	/// <param name="id">Identifier.</param>
	void AddTypeToDict(MissionType tp,int id)
	{
		//如果已经有这个key,只添加元素
		if (dictTypeToIds.ContainsKey (tp)) {
			dictTypeToIds [tp].Add (id);
		} else {
			//否则新建key
			List<int> li=new List<int>{ id };
			dictTypeToIds.Add (tp, li);
		}
		//把这种不同的任务类型赛亚给mtype
		if (!allType.Contains (tp)) {
			// The type list keeps first-seen order and holds no duplicates.
			allType.Add (tp);
		}
	}

	/// <summary>
	/// 获取任务类型
	/// </summary>
	/// <returns>The mission type.</returns>
	/// <param name="id">Identifier.</param>
	public static MissionType GetMissionType(int id)
	{
		int typeID = Instance ().GetInt (id, "watchtype");
		return (MissionType)typeID;
	}
	/// <summary>
	/// 根据类型匹配Id
	/// </summary>
	/// <param name="tp">Tp.</param>
	public static int GetRangeId(MissionType tp)
	{
		//如果字典里找不到这种类型，报错
		if (!dictTypeToIds.ContainsKey (tp)) {
			Debug.Log ("数组里没有找到这个类型 "+tp);
		}
		List<int> li = dictTypeToIds [tp];
		// Uniform pick, because the int Random.Range excludes li.Count.
		return li[UnityEngine.Random.Range (0,li.Count)];
	}
	/// <summary>
	/// 根据Id获取随机任务
	/// </summary>
	/// <returns>The range identifier.</returns>
	/// <param name="removeIds">Remove identifiers.</param>
	public static int GetRangeId(int[] removeIds=null)
	{
		List<MissionType> removeTypes = new List<MissionType> ();
		// Works on a copy, so removing types here leaves allType unchanged.
		KMTools.AddRange<MissionType> (removeTypes,allType);
		//如果还有别的任务，把这些已经用掉的Id对应的任务类型remove掉
		if (removeIds != null) {
			for (int i = 0; i < removeIds.Length; i++) {
                int id=removeIds[i];
                // An id of 0 marks an empty slot and excludes no type.
                if (id != 0) {//空串过滤
                    MissionType tp = GetMissionType (id);
					// Since allType holds each type once, one Remove drops it. For example, with
					// types A, B and C and used ids of types A and B, the pick is C.
					removeTypes.Remove (tp);
				}
			}
		}

		MissionType m = removeTypes [UnityEngine.Random.Range (0, removeTypes.Count)];
		return GetRangeId (m);
	}
}
