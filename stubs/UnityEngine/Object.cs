// Stand-in for UnityEngine.Object: identity, names, destruction (a destroyed object equals null) and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	/// <summary>Base of every engine object.</summary>
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value; }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		/// <summary>
		/// Equality here is by reference only, so a destroyed object does not Equals(null), even
		/// though the == operator below treats it as null. In Unity, Equals follows the same null
		/// rule as ==.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		/// <summary>Destroys the object at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go == null) return;
			if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else go.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Clone(original, null);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>Copies a GameObject tree (or a component's tree) or a plain asset; copies run Awake/OnEnable when active.</summary>
		static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A plain asset is copied shallowly, field by field, so its reference fields point
				// at the same objects as the original's. Unity's Instantiate copies the serialized
				// data into a new instance instead.
				Object c = (Object)memberwiseClone.Invoke(original, null);
				c.id = ++nextId;
				c.name = original.name + "(Clone)";
				return c;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, parent, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			EngineHost.Started(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.activeSelfValue = src.activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			RectTransform st = (RectTransform)src.transform, t = (RectTransform)go.transform;
			map[st] = t;
			t.CopyLocal(st);
			t.CopyRect(st);
			if (parent != null) t.Attach(parent);
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = go.AddComponentNoAwake(c.GetType());
			for (int i = 0; i < st.childCount; i++) CopyTree(st.GetChild(i).gameObject, t, map);
			return go;
		}

		/// <summary>Fields declared below Component/Behaviour/MonoBehaviour, base classes included.</summary>
		internal static IEnumerable<FieldInfo> OwnFields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (f.IsPublic) return true;
			foreach (object a in f.GetCustomAttributes(true)) if (a.GetType().Name == "SerializeField") return true;
			return false;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabledValue = fb.enabledValue;
			// Every declared field of the game class is copied, including private and
			// non-serialized ones, so the copy takes the original's current runtime values. In
			// Unity, only serialized fields are copied, and the others keep their field
			// initializer values.
			foreach (FieldInfo f in OwnFields(from.GetType()))
			{
				object fresh = f.GetValue(to);
				f.SetValue(to, CopyValue(f.GetValue(from), fresh, map, 0));
			}
		}

		static bool IsEvent(Type t) => t != null && (t.Namespace == "UnityEngine.Events" || IsEvent(t.BaseType));
		static bool IsClosure(Type t) => t != null && t.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false);

		/// <summary>Objects in the copied tree are remapped, arrays/lists and serializable classes copied, event listeners
		/// rebound to the copies of their objects, other references keep the copy's own constructed value (or are shared when it has none).</summary>
		static object CopyValue(object v, object fresh, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Delegate d)
			{
				if (depth == 0) return fresh;
				// A listener on an object or captured objects inside the copied tree calls the copies, as a persistent call does.
				if (!(d.Target is Object) && !IsClosure(d.Target?.GetType())) return v;
				object target = CopyValue(d.Target, null, map, depth + 1);
				return ReferenceEquals(target, d.Target) ? v : Delegate.CreateDelegate(d.GetType(), target, d.Method);
			}
			if (depth > 4) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), null, map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, null, map, depth + 1));
				return nl;
			}
			string ns = t.Namespace ?? "";
			if (!ns.StartsWith("System") && (t.IsDefined(typeof(SerializableAttribute), false) || IsEvent(t) || IsClosure(t)))
			{
				object c = memberwiseClone.Invoke(v, null);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, CopyValue(f.GetValue(v), null, map, depth + 1));
				return c;
			}
			return fresh ?? v;
		}
	}
}
