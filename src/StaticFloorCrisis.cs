/// <summary>
/// 静态楼层问题数据
/// </summary>
public class StaticFloorCrisis : StaticJson<StaticFloorCrisis>
{
	public StaticFloorCrisis ()
	{
		
	}
	
	public int MinTime{get;private set;}
	public int MaxTime{get;private set;}
	public int Rare{get;private set;}
	/// <summary>
	/// 有英雄情况下的随机
	/// </summary>
	/// <value>The rare by has role.</value>
	public int RareByHasRole{get;private set;}
	public float PercentForHp{get;private set;}
	public float PercentForDrop{get;private set;}
	public BasicValue RebornCoin{get;private set;}
	
	/// <summary>
	/// Settings are six rows read by position, each from its "data" column: min time, max time,
	/// rarity, hp percent, drop percent and rebirth coin. RareByHasRole is set equal to Rare.
	/// </summary>
	protected override void ReadData ()
	{
		base.ReadData ();
		MinTime = GetInt (allID [0], "data");
		MaxTime = GetInt (allID [1], "data");
		Rare = GetInt (allID [2], "data");
		RareByHasRole = Rare;
		PercentForHp = GetFloat (allID [3], "data");
		PercentForDrop = GetFloat (allID [4], "data");
		RebornCoin = new BasicValue(GetInt (allID [5], "data"));
	}

	/// <summary>
	/// Times are stored in minutes and returned in seconds with both ends included; for example,
	/// min 2 and max 5 give 120 to 300.
	/// </summary>
	public int GetTime()
	{
		return UnityEngine.Random.Range(MinTime * 60, MaxTime * 60 + 1);
	}
}
