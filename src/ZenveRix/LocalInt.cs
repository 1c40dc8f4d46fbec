using System;
using System.Collections.Generic;

namespace ZenveRix
{
	/// <summary>
	/// Saved store of one int per TEnum key; the default is 0.
	/// </summary>
	public class LocalInt<TSelf, TEnum> : LocalStore<TSelf, TEnum, int> where TSelf : LocalInt<TSelf, TEnum>, new() where TEnum : struct, Enum
	{
		/// <summary>Fired by SetData and AddData when a value changes.</summary>
		public static event Action<TEnum, int> eventOnValue;

		public int GetData(TEnum e)
		{
			return Get(e);
		}

		/// <summary>
		/// Changes the value in memory only; SaveData stores it.
		/// </summary>
		public void SetData(TEnum e, int value)
		{
			int old;
			if (dict.TryGetValue(e, out old) && old == value)
			{
				return;
			}
			dict[e] = value;
			if (eventOnValue != null)
			{
				eventOnValue(e, value);
			}
		}

		public void AddData(TEnum e, int add)
		{
			SetData(e, Get(e) + add);
		}

		/// <summary>
		/// Calls cb once for every key with its current value.
		/// </summary>
		public void RefreshEvent(Action<TEnum, int> cb)
		{
			foreach (TEnum e in new List<TEnum>(dict.Keys))
			{
				cb(e, dict[e]);
			}
		}

		protected override int GetDefaultValue(TEnum e)
		{
			return 0;
		}
	}
}
