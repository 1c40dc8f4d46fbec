/*
 * Looks up per-building cost, diamond and reborn rewards. buildIndex is zero-based and the row id
 * is buildIndex + 1, with each column parsed from its string into a BasicValue.
 */
using UnityEngine;

public class StaticFloorFound : StaticJson<StaticFloorFound>
{
	public StaticFloorFound ()
	{
	}

	public BasicValue GetCost(int buildIndex)
	{
		return new BasicValue(GetStr(buildIndex + 1, "initcost"));
	}

	public BasicValue GetDiamond(int buildIndex)
	{
		return new BasicValue(GetStr(buildIndex + 1, "diamond"));	
	}

	public BasicValue GetReborn(int buildIndex)
	{
		return new BasicValue(GetStr(buildIndex + 1, "reborn"));	
	}
}
