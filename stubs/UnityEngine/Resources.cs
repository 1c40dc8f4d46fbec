// Stand-in for UnityEngine.Resources: text assets and prefab descriptions (<path>.prefab.json) under Resources/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Text file asset.</summary>
	public class TextAsset : Object
	{
		public string text { get; }
		/// <summary>
		/// These bytes come from re-encoding the decoded text as UTF-8, so binary or non-UTF-8
		/// files do not come back byte for byte. In Unity, TextAsset.bytes returns the raw file
		/// contents.
		/// </summary>
		public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
		public TextAsset() : this("") { }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() => text;
	}

	/// <summary>Loads assets from Resources/ beside the build output; each path is read once.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Clear() => cache.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		/// <summary>A prefab (GameObject, or its component when a Component type is asked) or a TextAsset; null when there is no file.</summary>
		public static Object Load(string path, Type type)
		{
			bool text = type == typeof(TextAsset);
			string key = (text ? "text:" : "") + path;
			if (!cache.TryGetValue(key, out Object o)) cache[key] = o = Read(Path.Combine(AppContext.BaseDirectory, "Resources", path), text);
			if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		static Object Read(string file, bool textOnly)
		{
			if (!textOnly && File.Exists(file + ".prefab.json")) return LoadPrefab(file + ".prefab.json");
			foreach (string ext in new[] { ".json", ".txt", ".bytes" })
				if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(file) };
			return null;
		}

		// ---- prefab descriptions ----

		/// <summary>Builds the asset tree, then sets fields (so paths resolve), then fills placeholders.</summary>
		static GameObject LoadPrefab(string file)
		{
			EngineHost.loadingAsset++;
			try
			{
				using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
				var fills = new List<(Component, JsonElement)>();
				GameObject root = Build(doc.RootElement, null, fills);
				foreach (var (c, fields) in fills)
					foreach (JsonProperty p in fields.EnumerateObject()) SetMember(c, p.Name, p.Value, root);
				foreach (var (c, _) in fills) Placeholders.Fill(c, 1);
				return root;
			}
			finally { EngineHost.loadingAsset--; }
		}

		static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fills)
		{
			var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
			if (parent != null) go.transform.SetParent(parent, false);
			if (e.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement ce in comps.EnumerateArray())
				{
					string tn = ce.GetProperty("type").GetString();
					Type t = FindType(tn);
					if (t == null) { Debug.LogError("Prefab component type not found: " + tn); continue; }
					Component c = go.AddComponent(t);
					fills.Add((c, ce.TryGetProperty("fields", out JsonElement f) ? f : default));
				}
			if (e.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement ch in children.EnumerateArray()) Build(ch, go.transform, fills);
			return go;
		}

		/// <summary>Full name or plain class name, searched in all loaded assemblies.</summary>
		static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly a in all) t ??= a.GetType(name);
			foreach (Assembly a in all)
			{
				if (t != null) break;
				Type[] list;
				try { list = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { list = e.Types; }
				foreach (Type x in list) if (x != null && x.Name == name) { t = x; break; }
			}
			if (t != null) types[name] = t;
			return t;
		}

		/// <summary>Sets a field (any visibility, base classes too) or a settable property by name.</summary>
		static void SetMember(object target, string name, JsonElement v, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null) { f.SetValue(target, Convert(f.FieldType, v, root)); return; }
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null && p.CanWrite) { p.SetValue(target, Convert(p.PropertyType, v, root)); return; }
			}
			Debug.LogWarning("Prefab field not found: " + target.GetType().Name + "." + name);
		}

		static object Convert(Type t, JsonElement v, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive)
			{
				object raw = v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetDouble() : (object)v.GetBoolean();
				return System.Convert.ChangeType(raw, t, CultureInfo.InvariantCulture);
			}
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
			{
				var a = new List<float>();
				foreach (JsonElement x in v.EnumerateArray()) a.Add(x.GetSingle());
				if (t == typeof(Vector2)) return new Vector2(a[0], a[1]);
				if (t == typeof(Vector3)) return new Vector3(a[0], a[1], a.Count > 2 ? a[2] : 0);
				return new Color(a[0], a[1], a[2], a.Count > 3 ? a[3] : 1);
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				string path = v.GetString();
				Transform tr = root.transform;
				foreach (string part in path == "" ? new string[0] : path.Split('/'))
					tr = tr == null ? null : tr.children.Find(c => c.name == part);
				if (tr == null) { Debug.LogWarning("Prefab path not found: " + path); return null; }
				return t == typeof(GameObject) ? tr.gameObject : tr.gameObject.GetComponent(t);
			}
			if (t.IsArray)
			{
				Array a = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray()) a.SetValue(Convert(t.GetElementType(), x, root), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(t.GetGenericArguments()[0], x, root));
				return list;
			}
			object o = Activator.CreateInstance(t, true);
			if (o is Object asset && v.ValueKind == JsonValueKind.String) asset.name = v.GetString();
			else foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, root);
			return o;
		}
	}
}
