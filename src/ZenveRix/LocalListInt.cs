using System;

namespace ZenveRix
{
	/// <summary>
	/// Saved store of an int list per TEnum key; the default is an empty list.
	/// </summary>
	public class LocalListInt<TSelf, TEnum> : LocalList<TSelf, TEnum, int> where TSelf : LocalListInt<TSelf, TEnum>, new() where TEnum : struct, Enum
	{
	}
}
