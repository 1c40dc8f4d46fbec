/*
 * Declares the localization table and languages. Each E_Language member name is both the stored
 * language value and the column read for a text index.
 */
using UnityEngine;
using ZenveRix;
using UnityEngine.UI;

public class StaticLocalization : StaticJson<StaticLocalization>
{
}

/// <summary>
/// 语言类型
/// </summary>
public enum E_Language
{
	zh_Hans,
	en_US,
	ja_JP,
	de_DE,
	es_ES,
	it_IT,
	fr_FR,
	ru_RU,
	ko_KR,
	pt_PT,
	tr_TR,
}

/// <summary>
/// 本地化存BD
/// </summary>
public class ModelLocalization : ModelBase<StaticLocalization>
{
	public static string GetString(int index,string language)
	{
		// The language name selects the column in the row for index.
		return GetData (index).GetStr(language);
	}
}
