using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Read-only table loaded from Resources/Tables/&lt;class name&gt;.json: a header row of column names,
/// then data rows whose cell 0 is the integer id. Rows are found by id, columns by header name.
/// </summary>
public class StaticJson<T> where T : StaticJson<T>, new()
{
	static T m_instance;

	/// <summary>Data rows only, [row, column]; column 0 is the id.</summary>
	protected string[,] _DataArray;

	/// <summary>Row ids in file order.</summary>
	public int[] allID;

	Dictionary<int, int> rowOfId = new Dictionary<int, int>();
	Dictionary<string, int> colOfName = new Dictionary<string, int>();

	/// <summary>
	/// The instance is stored before ReadData, so models built while reading can reach the table.
	/// </summary>
	public static T Instance()
	{
		if (m_instance == null)
		{
			m_instance = new T();
			m_instance.ReadData();
		}
		return m_instance;
	}

	protected virtual void ReadData()
	{
		string name = typeof(T).Name;
		TextAsset asset = Resources.Load("Tables/" + name, typeof(TextAsset)) as TextAsset;
		string[][] rows = new string[0][];
		if (asset == null)
		{
			Debug.LogError("Table not found: Tables/" + name);
		}
		else
		{
			rows = JsonSerializer.Deserialize<string[][]>(asset.text);
		}
		int cols = rows.Length > 0 ? rows[0].Length : 0;
		int count = rows.Length > 0 ? rows.Length - 1 : 0;
		_DataArray = new string[count, cols];
		allID = new int[count];
		for (int j = 0; j < cols; j++)
		{
			colOfName.TryAdd(rows[0][j], j);
		}
		for (int i = 0; i < count; i++)
		{
			string[] row = rows[i + 1];
			for (int j = 0; j < cols; j++)
			{
				_DataArray[i, j] = j < row.Length ? row[j] : string.Empty;
			}
			allID[i] = KMTools.ToInt(_DataArray[i, 0]);
			rowOfId.TryAdd(allID[i], i);
		}
	}

	/// <summary>
	/// An unknown id or column gives an empty string.
	/// </summary>
	public string GetStr(int id, string column)
	{
		int row, col;
		if (rowOfId.TryGetValue(id, out row) && colOfName.TryGetValue(column, out col))
		{
			return _DataArray[row, col];
		}
		return string.Empty;
	}

	public int GetInt(int id, string column)
	{
		return KMTools.ToInt(GetStr(id, column));
	}

	public float GetFloat(int id, string column)
	{
		return KMTools.ToFloat(GetStr(id, column));
	}
}
