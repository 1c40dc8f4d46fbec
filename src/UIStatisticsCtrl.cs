/*
 * Builds the statistics panel. One UIStatisticsItem is cloned per id in showWatchId and keyed by
 * statistic, and StatisticsData value events update the matching row. GetDesc supplies each row's
 * label and is also called by the items themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using ZenveRix;

public class UIStatisticsCtrl : MonoBehaviour
{
	[SerializeField]
	UIStatisticsItem prbItem;
	[SerializeField]
	GameObject parentItem;
	Dictionary<E_Statistic, UIStatisticsItem> dict = new Dictionary<E_Statistic, UIStatisticsItem>();
	/// <summary>
	/// Ids are cast to E_Statistic and set the row order. An id of 0 is skipped, and a repeated id
	/// would make Dictionary.Add throw.
	/// </summary>
	int[] showWatchId = new int[18] { 2, 8, 1, 7, 11, 26, 30, 28, 40, 34, 6, 12, 13, 3, 9, 24, 15, 19 };

	void Start()
	{
		for (int i = 0; i < showWatchId.Length; i++)
		{
			int id = showWatchId[i];
			if (id == 0)
				continue;

			UIStatisticsItem item = KMTools.AddChild<UIStatisticsItem>(parentItem, prbItem, true);
			item.Init((E_Statistic)id);
			item.gameObject.SetActive(true);
			dict.Add((E_Statistic)id, item);
			
		}
		// Subscribing and requesting a refresh happen only after all rows exist, so values for
		// shown ids find their row.
		LocalString<StatisticsData, E_Statistic>.eventOnValue += RefreshItem;
		LocalString<StatisticsData, E_Statistic>.instance.RefreshEvent(RefreshItem);
	}
	void OnDestroy()
	{
		LocalString<StatisticsData, E_Statistic>.eventOnValue -= RefreshItem;
	}

	void RefreshItem(E_Statistic e, string value)
	{
		// GameTime arrives as whole seconds and is shown as days, hours and minutes, so 3900 reads
		// 1时5分. This branch indexes the dictionary directly, so GameTime must be one of the shown
		// ids.
		if (e == E_Statistic.GameTime)
		{
			TimeSpan time = new TimeSpan(0, 0, int.Parse(value));
			string info = string.Empty;
			if (time.Days > 0)
			{
				info += time.Days + "天";
			}
			if (time.Hours > 0)
			{
				info += time.Hours + "时";
			}
			info += time.Minutes + "分";
			dict[e].RefreshValue(info);
		}
		else if (dict.ContainsKey(e))
		{
			// Values for statistics without a row are ignored.
			dict[e].RefreshValue(value);
		}
	}

	public static string GetDesc(E_Statistic e)
	{
		string name = string.Empty;
		// Statistics not listed here get an empty label.
		switch (e)
		{

			case E_Statistic.CollectGoldCount:
				name = "累计现金获取";
				break;
			case E_Statistic.TapCount:
				name = "累计点击数";
				break;
			case E_Statistic.FinishStep:
				name = "完成订单数";
				break;
			case E_Statistic.EatBossCount:
				name = "完成限时订单数";
				break;
			case E_Statistic.EatLucyDumpling:
				name = "完成黄金订单数";
				break;
			case E_Statistic.DanceBattleCount:
				name = "尬舞次数";
				break;
			case E_Statistic.WinDanceCount:
				name = "尬舞胜利次数";
				break;
			case E_Statistic.AngelLuckyCount:
				name = "接受无人机次数";
				break;
			case E_Statistic.CritEatCount:
				name = "数倍产能数";
				break;

			case E_Statistic.FinishedLevelCount:
				name = "最高订单笔";
				break;
			case E_Statistic.AwakeCount:
				name = "融资次数";
				break;
			case E_Statistic.ClearFloorCase:
				name = "危机救援次数";
				break;
			case E_Statistic.QteAttackCount:
				name = "解决老板烦恼次数";
				break;
			case E_Statistic.OpenDailyBox:
				name = "打开每日任务信封数";
				break;
			case E_Statistic.FinishedPvpStep:
				name = "最高尬舞段位";
				break;
			case E_Statistic.OpenBoxCount:
				name = "打开信封数";
				break;
			case E_Statistic.FloorLevelUpCount:
				name = "升级楼层次数";
				break;
			case E_Statistic.GameTime:
				name = "在线游戏时间";
				break;
		}
		return name;
	}

	public void KMDebug()
	{
		Debug.Log(" ---------KMDebug----------", gameObject);
	}

	public void KMEditor()
	{
		Debug.Log(" ---------KMEditor----------", gameObject);
	}
}
