// Stand-in for LeanCloud's storage SDK: objects kept in process memory, no network.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace LeanCloud
{
	/// <summary>
	/// One record of a class. SaveAsync stores a copy in a static table per class; queries read those copies.
	/// </summary>
	public class AVObject
	{
		static readonly Dictionary<string, Dictionary<string, AVObject>> tables = new Dictionary<string, Dictionary<string, AVObject>>();

		internal readonly string className;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public string ObjectId { get; set; }
		public DateTime? CreatedAt { get; private set; }
		public DateTime? UpdatedAt { get; private set; }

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
		/// Assigns an id on the first save and stamps the dates. Saving with an id already stored updates
		/// that record: the keys set here replace the stored ones, the others stay.
		/// </summary>
		public Task SaveAsync()
		{
			lock (tables)
			{
				var table = Table(className);
				if (string.IsNullOrEmpty(ObjectId))
				{
					ObjectId = Guid.NewGuid().ToString("N").Substring(0, 24);
				}
				AVObject stored;
				var now = DateTime.Now;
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
			}
			Debug.Log("LeanCloud stand-in: saved " + className + " " + ObjectId);
			return Task.CompletedTask;
		}

		public Task DeleteAsync()
		{
			lock (tables)
			{
				Table(className).Remove(ObjectId ?? string.Empty);
			}
			Debug.Log("LeanCloud stand-in: deleted " + className + " " + ObjectId);
			return Task.CompletedTask;
		}

		/// <summary>Empties the in-memory store (for tests).</summary>
		public static void ClearAll()
		{
			lock (tables)
			{
				tables.Clear();
			}
		}

		/// <summary>Copies of the stored records of a class, as a fetch from the server would give.</summary>
		internal static List<AVObject> Stored(string className)
		{
			var list = new List<AVObject>();
			lock (tables)
			{
				foreach (var stored in Table(className).Values)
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

		static Dictionary<string, AVObject> Table(string className)
		{
			Dictionary<string, AVObject> table;
			if (!tables.TryGetValue(className, out table))
			{
				table = new Dictionary<string, AVObject>();
				tables[className] = table;
			}
			return table;
		}
	}
}
