// Stand-in for LeanCloud's server side: the records of every class and the server's clock, kept in one file
// (LeanCloud.json) in the folder the GAME_SERVER_PATH setting names, so later starts and other save folders see them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace LeanCloud
{
	/// <summary>
	/// The records, read from the file when first used and written when a record is saved or deleted and when the
	/// process ends. The file holds {"aheadSeconds": s, "classes": {"Class": [record, ...]}}; a record is an
	/// object of its fields with "objectId", "createdAt" and "updatedAt" (ISO 8601), a date field as
	/// {"__type": "Date", "iso": "..."}. A record written there by hand without id or dates gets them when read.
	/// </summary>
	internal static class Server
	{
		internal static readonly object gate = new object();
		static readonly DateTime started = Process.GetCurrentProcess().StartTime;
		static readonly JsonSerializerOptions indented = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static Dictionary<string, Dictionary<string, AVObject>> tables;
		static double ahead;

		static Server()
		{
			AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
			{
				lock (gate)
				{
					if (tables != null)
					{
						Write();
					}
				}
			};
		}

		static string FolderPath => Environment.GetEnvironmentVariable("GAME_SERVER_PATH") is string p && p != "" ? p : Path.Combine(AppContext.BaseDirectory, "ServerData");
		static string FilePath => Path.Combine(FolderPath, "LeanCloud.json");

		/// <summary>
		/// The server's clock: the machine's, plus what earlier starts ran ahead of it, plus what this start's simulated
		/// time (waits, time in the background) has run ahead of the real time it took.
		/// </summary>
		internal static DateTime Now
		{
			get
			{
				lock (gate)
				{
					Load();
					return DateTime.Now.AddSeconds(Ahead());
				}
			}
		}

		static double Ahead() => ahead + Math.Max(0, Time.realtimeSinceStartup - (DateTime.Now - started).TotalSeconds);

		/// <summary>The records of a class by id (call under the gate).</summary>
		internal static Dictionary<string, AVObject> Table(string className)
		{
			Load();
			if (!tables.TryGetValue(className, out Dictionary<string, AVObject> table))
			{
				table = new Dictionary<string, AVObject>();
				tables[className] = table;
			}
			return table;
		}

		internal static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 24);

		/// <summary>Forgets what was read; the next use reads the file again.</summary>
		internal static void Unload()
		{
			lock (gate)
			{
				tables = null;
			}
		}

		static void Load()
		{
			if (tables != null)
			{
				return;
			}
			tables = new Dictionary<string, Dictionary<string, AVObject>>();
			ahead = 0;
			if (!File.Exists(FilePath))
			{
				return;
			}
			bool filled = false;
			using (JsonDocument file = JsonDocument.Parse(File.ReadAllText(FilePath)))
			{
				if (file.RootElement.TryGetProperty("aheadSeconds", out JsonElement seconds))
				{
					ahead = seconds.GetDouble();
				}
				if (!file.RootElement.TryGetProperty("classes", out JsonElement classes))
				{
					return;
				}
				foreach (JsonProperty c in classes.EnumerateObject())
				{
					foreach (JsonElement record in c.Value.EnumerateArray())
					{
						var o = new AVObject(c.Name);
						foreach (JsonProperty field in record.EnumerateObject())
						{
							switch (field.Name)
							{
								case "objectId": o.ObjectId = field.Value.GetString(); break;
								case "createdAt": o.CreatedAt = Date(field.Value.GetString()); break;
								case "updatedAt": o.UpdatedAt = Date(field.Value.GetString()); break;
								default: o[field.Name] = Value(field.Value); break;
							}
						}
						filled |= o.ObjectId == null || o.CreatedAt == null || o.UpdatedAt == null;
						o.ObjectId = o.ObjectId ?? NewId();
						o.CreatedAt = o.CreatedAt ?? Now;
						o.UpdatedAt = o.UpdatedAt ?? o.CreatedAt;
						Table(c.Name)[o.ObjectId] = o;
					}
				}
			}
			if (filled)
			{
				Write();
			}
		}

		/// <summary>Writes every record and the clock's lead to the file.</summary>
		internal static void Write()
		{
			lock (gate)
			{
				var classes = new JsonObject();
				foreach (var table in tables)
				{
					var records = new JsonArray();
					foreach (AVObject o in table.Value.Values)
					{
						var record = new JsonObject { ["objectId"] = o.ObjectId, ["createdAt"] = Iso(o.CreatedAt.Value), ["updatedAt"] = Iso(o.UpdatedAt.Value) };
						foreach (var field in o.values)
						{
							record[field.Key] = Node(field.Value);
						}
						records.Add(record);
					}
					classes[table.Key] = records;
				}
				Directory.CreateDirectory(FolderPath);
				File.WriteAllText(FilePath, new JsonObject { ["aheadSeconds"] = Ahead(), ["classes"] = classes }.ToJsonString(indented));
			}
		}

		static JsonNode Node(object value)
		{
			if (value is DateTime date)
			{
				return new JsonObject { ["__type"] = "Date", ["iso"] = Iso(date) };
			}
			return JsonSerializer.SerializeToNode(value);
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number: return e.TryGetInt32(out int i) ? i : e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.Object when e.TryGetProperty("__type", out JsonElement type) && type.GetString() == "Date": return Date(e.GetProperty("iso").GetString());
				case JsonValueKind.Null: return null;
				default: return e.GetRawText();
			}
		}

		static string Iso(DateTime date) => date.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);

		static DateTime Date(string iso) => DateTime.Parse(iso, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime();
	}
}
