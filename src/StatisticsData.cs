/*
 * Stores statistics as strings; FinishedPvpStep defaults to 20 and every other key to 0.
 */
using UnityEngine;
using ZenveRix;

/// <summary>
/// 统计数据
/// </summary>
public class StatisticsData : LocalString<StatisticsData, E_Statistic>
{
	protected override string GetDefaultValue (E_Statistic e)
	{
		if (e == E_Statistic.FinishedPvpStep)
			return 20.ToString ();
		
		return 0.ToString ();
	}

	public void AddEatValue (E_Statistic key, BasicValue ev)
	{
		string data = GetData (key);
		// An empty entry counts as 0; ev is then added and the sum is written back as a string.
		if (string.IsNullOrEmpty (data)) {
			data = 0.ToString ();
		}
		BasicValue value = new BasicValue (data);
		value = value + ev;
		SetData (key, value.ToString ());
	}
}
