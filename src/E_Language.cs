/// <summary>
/// Eleven language codes numbered implicitly, from zhCN at 0 through itIT at 10.
/// </summary>
public enum E_Language
{
	zhCN,
	enUS,
	zhTW,
	enGB,
	frFR,
	deDE,
	esES,
	ruRU,
	jaJP,
	koKR,
	itIT
}
