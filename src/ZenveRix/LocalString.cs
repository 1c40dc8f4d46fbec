using System;
using System.Collections.Generic;

namespace ZenveRix
{
	/// <summary>
	/// Saved store of one string per TEnum key; the default is an empty string.
	/// </summary>
	public class LocalString<TSelf, TEnum> : LocalStore<TSelf, TEnum, string> where TSelf : LocalString<TSelf, TEnum>, new() where TEnum : struct, Enum
	{
		/// <summary>Fired by SetData and AddInt when a value changes.</summary>
		public static event Action<TEnum, string> eventOnValue;

		public string GetData(TEnum e)
		{
			return Get(e);
		}

		/// <summary>
		/// Changes the value in memory only; SaveData stores it.
		/// </summary>
		public void SetData(TEnum e, string value)
		{
			string old;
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

		/// <summary>0 for an empty or unreadable value.</summary>
		public int GetInt(TEnum e)
		{
			return KMTools.ToInt(Get(e));
		}

		public float GetFloat(TEnum e)
		{
			return KMTools.ToFloat(Get(e));
		}

		public void AddInt(TEnum e, int add = 1)
		{
			SetData(e, (GetInt(e) + add).ToString());
		}

		/// <summary>
		/// Calls cb once for every key with its current value.
		/// </summary>
		public void RefreshEvent(Action<TEnum, string> cb)
		{
			foreach (TEnum e in new List<TEnum>(dict.Keys))
			{
				cb(e, dict[e]);
			}
		}

		protected override string GetDefaultValue(TEnum e)
		{
			return string.Empty;
		}
	}
}
