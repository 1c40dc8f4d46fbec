using System;
using System.Collections.Generic;

namespace ZenveRix
{
	/// <summary>
	/// Saved store of a string list per TEnum key; the default is an empty list.
	/// </summary>
	public class LocalListString<TSelf, TEnum> : LocalList<TSelf, TEnum, string> where TSelf : LocalListString<TSelf, TEnum>, new() where TEnum : struct, Enum
	{
	}

	/// <summary>
	/// What the two list stores share: one list of TItem per key.
	/// </summary>
	public class LocalList<TSelf, TEnum, TItem> : LocalStore<TSelf, TEnum, List<TItem>> where TSelf : LocalList<TSelf, TEnum, TItem>, new() where TEnum : struct, Enum
	{
		/// <summary>
		/// The stored list itself, so changes to it are kept.
		/// </summary>
		public List<TItem> GetData(TEnum e)
		{
			return Get(e);
		}

		protected void AddItem(TEnum e, TItem value)
		{
			Get(e).Add(value);
		}

		protected override List<TItem> GetDefaultValue(TEnum e)
		{
			return new List<TItem>();
		}
	}
}
