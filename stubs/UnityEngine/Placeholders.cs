// Part of the engine stand-in: blank stand-ins for serialized references that a scene or prefab would have set.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Fills null serialized fields of game components, as a scene with blank art would have them.</summary>
	internal static class Placeholders
	{
		static bool IsEngine(Type t) => (t.Namespace ?? "").StartsWith("UnityEngine");

		/// <summary>Null arrays/lists become empty; null engine-object fields get a blank object (depth: 1..5).</summary>
		internal static void Fill(Component c, int depth, List<Type> chain = null)
		{
			if (IsEngine(c.GetType())) return;
			chain = new List<Type>(chain ?? new List<Type>()) { c.GetType() };
			foreach (FieldInfo f in Object.OwnFields(c.GetType()))
			{
				if (!Object.IsSerialized(f) || f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				object v = null;
				if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
				else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && !(ft.Namespace ?? "").StartsWith("System")) v = Make(c, f.Name, ft, depth, chain);
				if (v != null) f.SetValue(c, v);
			}
		}

		/// <summary>GameObject/Transform/engine component: an active child; game component: an inactive child; asset: a blank instance.</summary>
		static object Make(Component owner, string name, Type ft, int depth, List<Type> chain)
		{
			// A view that holds its own kind again (an item holding its list) gets no placeholder: that would never end.
			if (ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour) || chain.Contains(ft)) return null;
			if (!typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject))
			{
				try
				{
					var o = (Object)Activator.CreateInstance(ft, true);
					o.name = name;
					return o;
				}
				catch (MissingMethodException) { return null; }
			}
			var child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			if (ft == typeof(GameObject)) return child;
			if (typeof(Transform).IsAssignableFrom(ft)) return child.transform;
			bool engine = IsEngine(ft);
			if (!engine) child.SetActive(false);
			Component pc = child.AddComponent(ft);
			if (!engine && depth < 5) Fill(pc, depth + 1, chain);
			return pc;
		}
	}
}
