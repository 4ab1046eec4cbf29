// Part of the game engine stand-in (see DESIGN.md): Instantiate's deep copy of a hierarchy, references inside it remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = go ?? comp.gameObjectRef;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.SuspendAwake();
			try
			{
				root = CopyTree(src, null, map);
				root.name = src.name + "(Clone)";
				if (place)
				{
					root.transform.localPosition = position;
					root.transform.localRotation = rotation;
				}
				foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
			}
			finally
			{
				Engine.ResumeAwake();
			}
			return go != null ? root : (Object)map[comp];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.SetParentRaw(parent);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			dst.SetActive(src.activeSelf);
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectRef = dst;
				if (c is Behaviour) ((Behaviour)n).enabledRaw = ((Behaviour)c).enabledRaw;
				dst.components.Add(n);
				map[c] = n;
				Engine.ComponentAdded(n);
			}
			foreach (Transform child in src.transform.children.ToArray())
				if (!child.gameObjectRef.destroyed) CopyTree(child.gameObjectRef, dst.transform, map);
			return dst;
		}

		// Fields the scene would keep: public or [SerializeField], not static, readonly or [NonSerialized], no delegates.
		internal static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
				&& !typeof(Delegate).IsAssignableFrom(f.FieldType)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static bool IsStandIn(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		// The game's classes copy their serialized fields; the stand-ins' own classes copy all their state.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool all = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (all ? typeof(Delegate).IsAssignableFrom(f.FieldType) : !Serialized(f)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map, depth));
				}
			}
		}

		static object Remap(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)((Array)v).Clone();
				// A multidimensional array is copied whole here with its elements not remapped,
				// whereas Unity does not serialize such arrays, so its clone keeps the field's
				// initial value.
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) list.Add(Remap(o, map, depth + 1));
				return list;
			}
			if (!t.IsValueType && t != typeof(string) && t.IsSerializable && !IsStandIn(t) && depth < 8 && t.GetConstructor(Type.EmptyTypes) != null && t.Assembly != typeof(string).Assembly)
			{
				object copy = Activator.CreateInstance(t);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			// A reference value not handled above, such as a dictionary, is shared with the
			// original in this stub, whereas Unity does not serialize dictionaries, so its clone
			// keeps the field's initial value.
			return v;
		}
	}
}
