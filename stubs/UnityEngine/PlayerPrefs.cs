// Stand-in for UnityEngine.PlayerPrefs: values in memory, saved as one JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	/// <summary>Key/value store; loaded from PlayerPrefs.json on first use, written on Save.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store store;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		/// <summary>
		/// Values are read once from a single JSON file under persistentDataPath, on first use.
		/// Unity keeps PlayerPrefs in platform stores instead, such as the Windows registry or a
		/// macOS plist.
		/// </summary>
		static Store Loaded => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();

		/// <summary>Forgets the in-memory values; the next use reads the file again.</summary>
		internal static void Unload() { store = null; }

		public static int GetInt(string key, int defaultValue = 0) => Loaded.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Loaded.floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Loaded.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetInt(string key, int value) { DeleteKey(key); Loaded.ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); Loaded.floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); Loaded.strings[key] = value; }
		public static bool HasKey(string key) => Loaded.ints.ContainsKey(key) || Loaded.floats.ContainsKey(key) || Loaded.strings.ContainsKey(key);
		public static void DeleteKey(string key)
		{
			Loaded.ints.Remove(key);
			Loaded.floats.Remove(key);
			Loaded.strings.Remove(key);
		}
		public static void DeleteAll() { store = new Store(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Loaded, options));
		}
	}
}
