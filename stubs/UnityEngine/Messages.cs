// Part of the game engine stand-in (see DESIGN.md): finds and calls message methods by name, as the engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] All(Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		// The method a message with this value calls: one taking the value if it fits, else one taking nothing.
		internal static MethodInfo Find(Type type, string name, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in All(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				Type pt = ps[0].ParameterType;
				bool fits = value == null ? !pt.IsValueType : pt.IsInstanceOfType(value) || Widens(value, pt);
				if (fits && one == null) one = m;
			}
			if (value != null) return one ?? none;
			return none ?? one;
		}

		// An int value reaches a method taking a wider number, as reflection's invoke converts it.
		static bool Widens(object value, Type pt)
		{
			return value is int && (pt == typeof(long) || pt == typeof(float) || pt == typeof(double));
		}

		internal static bool Invoke(Component target, MethodInfo m, object value)
		{
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Engine.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Engine.LogException(e);
			}
			return true;
		}

		// Calls a message without argument on one component, if its class has it.
		internal static void Call(Component target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, null);
			if (m != null && m.GetParameters().Length == 0) Invoke(target, m, null);
		}

		// As the engine does, inactive objects get no messages.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool any = false;
			if (go.destroyed || go.isAsset || !go.activeInHierarchy) return false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Find(c.GetType(), name, value);
				if (m == null) continue;
				any = true;
				Invoke(c, m, value);
			}
			return any;
		}
	}
}
