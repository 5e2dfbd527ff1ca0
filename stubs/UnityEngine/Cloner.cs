// Part of the plain stand-in for the Unity engine: Instantiate's deep copy of a hierarchy, with references into it pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Action<Transform> place)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (src == null)
				return original.CloneObject();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = Copy(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			place?.Invoke(root.transform);
			root.active = src.active;
			if (root.activeInHierarchy) Engine.ActivationChanged(root, true);
			return map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { active = false, layer = src.layer };
			if (src.transform is RectTransform) g.AddComponent(typeof(RectTransform));
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			foreach (var c in src.comps.Skip(1))
			{
				var copy = Engine.Create(c.GetType());
				copy.m_GameObject = g;
				g.comps.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children) Copy(child.m_GameObject, g.transform, map).active = child.m_GameObject.active;
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(All))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (engine ? t == typeof(Transform) && f.FieldType != typeof(Vector3) && f.FieldType != typeof(Quaternion) : !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					object v = Value(f.GetValue(from), map, depth);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static object Value(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			// A UnityEvent field gets a new, empty event, so listeners set on the original are not
			// copied, whereas Unity's Instantiate copies an event's persistent listeners with the
			// rest of the serialized data.
			if (v is Events.UnityEvent) return Activator.CreateInstance(t);
			if (depth > 7) return Skip;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = Value(a.GetValue(i), map, depth + 1); if (e != Skip) copy.SetValue(e, i); }
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v) { object e = Value(item, map, depth + 1); list.Add(e == Skip ? null : e); }
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly)
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return Skip;
		}
	}
}
