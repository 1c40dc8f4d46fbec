/*
 * Reads one bounty mission row: type, info text, watchtype, and per-star columns whose names are
 * built from the star, for example "value2" and "diamond2".
 */
using UnityEngine;

/// <summary>
/// 根据任务id获取参数
/// </summary>
public class ModelMission : ModelBase<StaticBountyMission>
{
	int Type{
		get{ 
			return GetInt ("type");
		}
	}
	public bool IsPve{
		get{
			return Type == 1;
		}
	}
	public int GetValue(int star)
	{ 
		return GetInt ("value"+star);
	}

	public string GetInfo(){return GetStr ("info");}
	public int GetMissionType(){return GetInt ("watchtype");}

	public BasicValue GetDiamond(int star){ 
		string key = "diamond" + star;

		return new BasicValue(GetStr (key));
	}
}
