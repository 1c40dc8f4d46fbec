using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Named settings from Resources/Tables/GlobalParms.json (rows of name and value after a header).
/// </summary>
public static class GlobalParms
{
	static Dictionary<string, string> values;

	static string Get(string key)
	{
		if (values == null)
		{
			values = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("Tables/GlobalParms", typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				Debug.LogError("Table not found: Tables/GlobalParms");
			}
			else
			{
				string[][] rows = JsonSerializer.Deserialize<string[][]>(asset.text);
				for (int i = 1; i < rows.Length; i++)
				{
					values[rows[i][0]] = rows[i][1];
				}
			}
		}
		string v;
		if (!values.TryGetValue(key, out v))
		{
			Debug.LogError("GlobalParms has no key " + key);
		}
		return v;
	}

	/// <summary>A missing key logs an error and gives 0.</summary>
	public static int GetInt(string key)
	{
		return KMTools.ToInt(Get(key));
	}

	/// <summary>A missing key logs an error and gives 0.</summary>
	public static float GetFloat(string key)
	{
		return KMTools.ToFloat(Get(key));
	}
}
