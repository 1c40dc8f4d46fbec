// Stand-in for LeanCloud's storage SDK: objects kept by the server stand-in (Server.cs) in a file, no network.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace LeanCloud
{
	/// <summary>
	/// One record of a class. SaveAsync stores a copy on the server, a table per class; queries read those copies.
	/// </summary>
	public class AVObject
	{
		internal readonly string className;
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public string ObjectId { get; set; }
		public DateTime? CreatedAt { get; internal set; }
		public DateTime? UpdatedAt { get; internal set; }

		public AVObject(string className)
		{
			this.className = className;
		}

		/// <summary>A missing key reads as null.</summary>
		public object this[string key]
		{
			get
			{
				object value;
				values.TryGetValue(key, out value);
				return value;
			}
			set { values[key] = value; }
		}

		/// <summary>Reads a value converted to T (numbers saved as any numeric type, or text).</summary>
		public T Get<T>(string key)
		{
			return (T)Convert.ChangeType(this[key], typeof(T));
		}

		/// <summary>
		/// Assigns an id on the first save and stamps the dates by the server's clock. Saving with an id already
		/// stored updates that record: the keys set here replace the stored ones, the others stay.
		/// </summary>
		public Task SaveAsync()
		{
			lock (Server.gate)
			{
				var table = Server.Table(className);
				if (string.IsNullOrEmpty(ObjectId))
				{
					ObjectId = Server.NewId();
				}
				AVObject stored;
				var now = Server.Now;
				if (table.TryGetValue(ObjectId, out stored))
				{
					foreach (var pair in values)
					{
						stored.values[pair.Key] = pair.Value;
					}
					CreatedAt = stored.CreatedAt;
				}
				else
				{
					stored = Copy();
					table[ObjectId] = stored;
					CreatedAt = now;
				}
				UpdatedAt = now;
				stored.CreatedAt = CreatedAt;
				stored.UpdatedAt = now;
				Server.Write();
			}
			Debug.Log("LeanCloud stand-in: saved " + className + " " + ObjectId);
			return Task.CompletedTask;
		}

		public Task DeleteAsync()
		{
			lock (Server.gate)
			{
				Server.Table(className).Remove(ObjectId ?? string.Empty);
				Server.Write();
			}
			Debug.Log("LeanCloud stand-in: deleted " + className + " " + ObjectId);
			return Task.CompletedTask;
		}

		/// <summary>Forgets the records read from the server's folder; the next use reads it again (for tests).</summary>
		public static void ClearAll()
		{
			Server.Unload();
		}

		/// <summary>Copies of the stored records of a class, as a fetch from the server would give.</summary>
		internal static List<AVObject> Stored(string className)
		{
			var list = new List<AVObject>();
			lock (Server.gate)
			{
				foreach (var stored in Server.Table(className).Values)
				{
					list.Add(stored.Copy());
				}
			}
			return list;
		}

		/// <summary>The saved value of a key; "objectId", "createdAt" and "updatedAt" name the properties.</summary>
		internal object Value(string key)
		{
			switch (key)
			{
				case "objectId": return ObjectId;
				case "createdAt": return CreatedAt;
				case "updatedAt": return UpdatedAt;
				default: return this[key];
			}
		}

		AVObject Copy()
		{
			var copy = new AVObject(className);
			copy.ObjectId = ObjectId;
			copy.CreatedAt = CreatedAt;
			copy.UpdatedAt = UpdatedAt;
			foreach (var pair in values)
			{
				copy.values[pair.Key] = pair.Value;
			}
			return copy;
		}
	}
}
