/*
 * Resolves localized text by numeric index through ModelLocalization, using the column for the
 * current language. The current language is read from the LocalizationData string store when the
 * singleton initializes.
 */
using ZenveRix;
using System;

/// <summary>
/// 玩家本地化语言包
/// </summary>
public class Localization : Singleton<Localization>
{
	static E_Language CurrentLanguage = E_Language.zh_Hans;

	protected override void Init ()
	{
		base.Init ();
		LoadLanguageData ();
	}

	public string GetString(string index){
		// int.Parse throws on text that is not a whole number, so callers must pass digits only.
		return ModelLocalization.GetString (int.Parse (index),CurrentLanguage.ToString());
	}
	public string GetString(int index){
		return ModelLocalization.GetString (index,CurrentLanguage.ToString());
	}
	public static string GetStr(int index)
	{
		return instance.GetString (index);
	}

	public void SetLanguage(E_Language language)
	{
		// This only persists the choice; CurrentLanguage is changed only when LoadLanguageData
		// runs again.
		LocalizationData.instance.SetData (E_Local.Language, language.ToString ());

		LocalizationData.instance.SaveData ();
	}
	/// <summary>
	/// 读取玩家的本地化语言数据
	/// </summary>
	public void LoadLanguageData()
	{
		string langge = LocalizationData.instance.GetData (E_Local.Language);

		if (string.IsNullOrEmpty (langge)) {

			// If nothing is stored yet, the default zh_Hans is written back, so later loads take
			// the parse branch.
			SaveLanguageData ();

		} else {
			// Values are written with E_Language.ToString, so they parse back to the same member;
			// any other stored text makes Enum.Parse throw.
			CurrentLanguage = (E_Language)Enum.Parse (typeof(E_Language), langge);
		}
	}

	public void SaveLanguageData()
	{
		LocalizationData.instance.SetData (E_Local.Language, CurrentLanguage.ToString ());
		LocalizationData.instance.SaveData ();
	}


}

/// <summary>
/// 本地化存BD
/// </summary>
public class LocalizationData : LocalString<LocalizationData,E_Local>
{

}
