// Stand-in for Unity's Instantiate: a new object tree whose serialised fields are copied, with
// references into the original tree pointed at the copy's parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Instantiate(Object original)
		{
			GameObject root = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(root, null, map);
			copy.name = root.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			if (!copy.prefab_ && copy.activeInHierarchy)
				foreach (var c in map.Values.OfType<Component>().ToList()) Player.Added(c);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<object, object> map)
		{
			var to = new GameObject(from.name) { active_ = from.active_ };
			map[from] = to;
			map[from.transform] = to.transform;
			if (parent != null)
			{
				Player.roots_.Remove(to);
				to.transform.parent_ = parent;
				parent.children_.Add(to.transform);
			}
			foreach (var c in from.components_.Where(c => !(c is Transform) && !c.destroyed_))
			{
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.go_ = to;
				to.components_.Add(k);
				map[c] = k;
			}
			foreach (var child in from.transform.children_.ToList()) CloneTree(child.gameObject, to.transform, map);
			return to;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool stub = t.Assembly == typeof(Cloner).Assembly;
					// Stub types keep all their instance fields in the copy, private ones too;
					// Unity copies a private field only when it has SerializeField.
					if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(Map(e, map));
				return copy;
			}
			// Any other reference value is shared with the original here; Unity gives the copy its
			// own instance of each serialisable class value.
			return v;
		}
	}
}
