using System;
using System.Collections.Generic;

namespace ZenveRix
{
	/// <summary>
	/// Saved store of an int list per TEnum key; the default is an empty list.
	/// </summary>
	public class LocalListInt<TSelf, TEnum> : LocalStore<TSelf, TEnum, List<int>> where TSelf : LocalListInt<TSelf, TEnum>, new() where TEnum : struct, Enum
	{
		/// <summary>
		/// The stored list itself, so changes to it are kept.
		/// </summary>
		public List<int> GetData(TEnum e)
		{
			return Get(e);
		}

		protected void AddItem(TEnum e, int value)
		{
			Get(e).Add(value);
		}

		protected override List<int> GetDefaultValue(TEnum e)
		{
			return new List<int>();
		}
	}
}
