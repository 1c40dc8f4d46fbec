// Stand-in for the (older) SimpleJSON library: a node tree read and written through System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// Any JSON value: an object (JSONClass), an array (JSONArray) or a plain value (JSONData).
	/// </summary>
	public abstract class JSONNode
	{
		/// <summary>
		/// The member with that key, null when absent or when this is no object.
		/// </summary>
		public virtual JSONNode this[string key]
		{
			get { return null; }
		}

		/// <summary>
		/// The text of a plain value; the JSON text of an object or array.
		/// </summary>
		public virtual string Value
		{
			get { return ToString(); }
		}

		public JSONClass AsObject
		{
			get { return this as JSONClass; }
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static JSONNode Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return FromElement(doc.RootElement);
			}
		}

		static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						obj.Add(p.Name, FromElement(p.Value));
					}
					return obj;
				case JsonValueKind.Array:
					JSONArray arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
					{
						arr.items.Add(FromElement(item));
					}
					return arr;
				case JsonValueKind.String:
					return new JSONData(e.GetString());
				default:
					return new JSONData(e.GetRawText(), true);
			}
		}

		internal abstract void Write(Utf8JsonWriter writer);

		public override string ToString()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					Write(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}

	/// <summary>
	/// A JSON object; members keep the order they were added in.
	/// </summary>
	public class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				members.TryGetValue(key, out node);
				return node;
			}
		}

		public bool HasKey(string key)
		{
			return members.ContainsKey(key);
		}

		/// <summary>
		/// Adds the member, or replaces the one with the same key.
		/// </summary>
		public void Add(string key, JSONNode item)
		{
			members[key] = item;
		}

		internal override void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, JSONNode> m in members)
			{
				writer.WritePropertyName(m.Key);
				m.Value.Write(writer);
			}
			writer.WriteEndObject();
		}
	}

	/// <summary>
	/// A JSON array.
	/// </summary>
	public class JSONArray : JSONNode
	{
		internal List<JSONNode> items = new List<JSONNode>();

		internal override void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartArray();
			foreach (JSONNode item in items)
			{
				item.Write(writer);
			}
			writer.WriteEndArray();
		}
	}

	/// <summary>
	/// A plain value: a string, or the literal text of a number, true, false or null.
	/// </summary>
	public class JSONData : JSONNode
	{
		string data;
		bool isLiteral;

		public JSONData(string value)
		{
			data = value;
		}

		internal JSONData(string literal, bool isLiteral)
		{
			data = literal;
			this.isLiteral = isLiteral;
		}

		public override string Value
		{
			get { return data; }
		}

		internal override void Write(Utf8JsonWriter writer)
		{
			if (isLiteral)
			{
				writer.WriteRawValue(data);
			}
			else
			{
				writer.WriteStringValue(data);
			}
		}
	}

	/// <summary>
	/// Entry point of the older API: JSON.Parse.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string json)
		{
			return JSONNode.Parse(json);
		}
	}
}
