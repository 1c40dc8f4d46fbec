using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace ZenveRix
{
	/// <summary>
	/// Saves or clears every Local* store created so far.
	/// </summary>
	public static class LocalTools
	{
		static readonly List<ILocalStore> stores = new List<ILocalStore>();

		internal static void Register(ILocalStore store)
		{
			stores.Add(store);
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		/// <summary>
		/// SaveData on every store, then writes PlayerPrefs to disk.
		/// </summary>
		public static void SaveAllData()
		{
			for (int i = 0; i < stores.Count; i++)
			{
				stores[i].SaveData();
			}
			PlayerPrefs.Save();
		}

		public static void ClearAllData()
		{
			for (int i = 0; i < stores.Count; i++)
			{
				stores[i].ClearData();
			}
		}
	}

	public interface ILocalStore
	{
		string SaveData();
		void ClearData();
	}

	/// <summary>
	/// Shared part of the Local* stores: one value per TEnum key, kept in PlayerPrefs under the class
	/// name as a JSON object of enum name to value. Keys without a stored value get GetDefaultValue.
	/// </summary>
	public abstract class LocalStore<TSelf, TEnum, TValue> : ILocalStore where TSelf : LocalStore<TSelf, TEnum, TValue>, new() where TEnum : struct, Enum
	{
		static readonly TEnum[] keys = EnumTools.EnumConvertArray<TEnum>();
		static TSelf m_instance;

		protected string key = typeof(TSelf).Name;
		protected Dictionary<TEnum, TValue> dict = new Dictionary<TEnum, TValue>();

		/// <summary>
		/// Made on first use and set before LoadData, so loading code can already reach it.
		/// </summary>
		public static TSelf instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new TSelf();
					LocalTools.Register(m_instance);
					m_instance.LoadData();
				}
				return m_instance;
			}
		}

		public string Key()
		{
			return key;
		}

		public virtual void LoadData()
		{
			Fill(PlayerPrefs.GetString(key));
		}

		/// <summary>
		/// Writes the values to PlayerPrefs and returns the saved text.
		/// </summary>
		public virtual string SaveData()
		{
			string json = GetSaveString();
			PlayerPrefs.SetString(key, json);
			return json;
		}

		/// <summary>
		/// Takes the values from text made by SaveData (keys it lacks get defaults) and stores them.
		/// </summary>
		public virtual void ExternalLoad(string jsonText)
		{
			Fill(jsonText);
			PlayerPrefs.SetString(key, GetSaveString());
		}

		/// <summary>
		/// Every key back to its default, and the stored entry removed.
		/// </summary>
		public virtual void ClearData()
		{
			foreach (TEnum e in keys)
			{
				dict[e] = GetDefaultValue(e);
			}
			PlayerPrefs.DeleteKey(key);
		}

		public string GetSaveString()
		{
			Dictionary<string, TValue> save = new Dictionary<string, TValue>();
			foreach (KeyValuePair<TEnum, TValue> kv in dict)
			{
				save[kv.Key.ToString()] = kv.Value;
			}
			return JsonSerializer.Serialize(save);
		}

		protected abstract TValue GetDefaultValue(TEnum e);

		/// <summary>
		/// The value of e; a key not loaded yet takes its default.
		/// </summary>
		protected TValue Get(TEnum e)
		{
			TValue v;
			if (!dict.TryGetValue(e, out v))
			{
				v = GetDefaultValue(e);
				dict[e] = v;
			}
			return v;
		}

		void Fill(string json)
		{
			Dictionary<string, TValue> saved = string.IsNullOrEmpty(json) ? new Dictionary<string, TValue>() : JsonSerializer.Deserialize<Dictionary<string, TValue>>(json);
			dict.Clear();
			foreach (TEnum e in keys)
			{
				TValue v;
				dict[e] = saved.TryGetValue(e.ToString(), out v) ? v : GetDefaultValue(e);
			}
		}
	}
}
