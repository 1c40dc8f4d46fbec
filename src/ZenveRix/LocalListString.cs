using System;
using System.Collections.Generic;

namespace ZenveRix
{
	/// <summary>
	/// Saved store of a string list per TEnum key; the default is an empty list.
	/// </summary>
	public class LocalListString<TSelf, TEnum> : LocalStore<TSelf, TEnum, List<string>> where TSelf : LocalListString<TSelf, TEnum>, new() where TEnum : struct, Enum
	{
		/// <summary>
		/// The stored list itself, so changes to it are kept.
		/// </summary>
		public List<string> GetData(TEnum e)
		{
			return Get(e);
		}

		protected void AddItem(TEnum e, string value)
		{
			Get(e).Add(value);
		}

		protected override List<string> GetDefaultValue(TEnum e)
		{
			return new List<string>();
		}
	}
}
