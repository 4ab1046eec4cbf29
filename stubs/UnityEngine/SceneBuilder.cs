// Part of the game engine stand-in (see DESIGN.md): builds what a scene or a prefab would have held, from the classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneBuilder
	{
		// How many levels of objects the builder makes below the object it starts from (the deck's pages lie three down,
		// the parts of their icons' prefab three more).
		const int MaxDepth = 6;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// What the scenes held beyond the builder's rule, a line each: the scene name (path under the scene's root
		// object) or "Class.field" of a prefab or child field (path under the object made for it, "" for that object),
		// the path of names separated by '/', and the component classes to put on the object at that path.
		public static readonly List<(string owner, string path, string[] components)> Extra = new List<(string, string, string[])>();

		// What LoadLevel* build: a root object named after the scene with a child named by the game's rule
		// (QuestScene -> QuestViewController) carrying that class, the Extra lines, references filled, then Awake.
		public static GameObject BuildScene(string sceneName)
		{
			Engine.SuspendAwake();
			try
			{
				GameObject root = new GameObject(sceneName);
				string vcName = sceneName.Replace("Scene", "ViewController");
				GameObject vc = new GameObject(vcName);
				vc.transform.SetParentRaw(root.transform);
				Type vcType = Engine.FindType(vcName);
				if (vcType != null) vc.AddComponent(vcType);
				ApplyExtra(sceneName, root);
				Fill(root);
				return root;
			}
			finally
			{
				Engine.ResumeAwake();
			}
		}

		// An object with these components (class names over the loaded assemblies), references filled. It is an
		// asset, as a prefab or an asset bundle's GameObject is: outside the scene until Instantiate copies it.
		public static GameObject CreateObject(string name, string[] componentTypeNames)
		{
			Engine.SuspendAwake();
			try
			{
				GameObject go = new GameObject(name);
				go.isAsset = true;
				foreach (string c in componentTypeNames)
				{
					Type t = Engine.FindType(c);
					if (t == null) Engine.LogError("SceneBuilder: no component class named '" + c + "'");
					else go.AddComponent(t);
				}
				ApplyExtra(name, go);
				Fill(go);
				return go;
			}
			finally
			{
				Engine.ResumeAwake();
			}
		}

		static void ApplyExtra(string owner, GameObject at)
		{
			foreach (var line in Extra)
			{
				if (line.owner != owner) continue;
				GameObject go = at;
				foreach (string part in (line.path ?? "").Split('/'))
					if (part.Length > 0) go = Child(go, part);
				go.placed = true;
				AddComponents(go, line.components);
			}
		}

		// An entry is a class name, then any settings the scene gave that component ("field=value", a vector as
		// "x,y,z", an object as a path from this one, "..", "../.."); within a line the k-th entry of a class is the object's k-th component of it (Transform: its own).
		static void AddComponents(GameObject go, string[] components)
		{
			Dictionary<Type, int> seen = new Dictionary<Type, int>();
			foreach (string entry in components ?? new string[0])
			{
				// A word with no '=' goes on the value before it (a shader's name has spaces).
				List<string> parts = new List<string>();
				foreach (string word in entry.Split(' ', StringSplitOptions.RemoveEmptyEntries))
					if (parts.Count < 2 || word.Contains('=')) parts.Add(word); else parts[parts.Count - 1] += " " + word;
				Type t = Engine.FindType(parts[0]);
				if (t == null) { Engine.LogError("SceneBuilder: no component class named '" + parts[0] + "'"); continue; }
				int k;
				seen.TryGetValue(t, out k);
				seen[t] = k + 1;
				List<Component> have = new List<Component>(go.GetComponents<Component>()).FindAll(c => t.IsInstanceOfType(c));
				Component comp = k < have.Count ? have[k] : go.AddComponent(t);
				for (int i = 1; i < parts.Count; i++) Set(comp, parts[i]);
			}
		}

		static void Set(Component c, string setting)
		{
			int eq = setting.IndexOf('=');
			string name = setting.Substring(0, eq), text = setting.Substring(eq + 1);
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			PropertyInfo p = c.GetType().GetProperty(name, any);
			FieldInfo f = p == null ? c.GetType().GetField(name, any) : null;
			if (p == null && f == null) { Engine.LogError("SceneBuilder: " + c.GetType().Name + " has no " + name); return; }
			Type type = p != null ? p.PropertyType : f.FieldType;
			object value;
			if (type == typeof(GameObject) && text.StartsWith("..")) value = Relative(c.gameObjectRef, text);
			else if (type.IsEnum) value = Enum.Parse(type, text);
			else if (type == typeof(Vector3))
			{
				float[] v = Array.ConvertAll(text.Split(','), x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture));
				value = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
			}
			// A material is given by its shader's name, text assets by their names (blank placeholders), a component by
			// the path of its object from this one.
			else if (type == typeof(Material)) value = new Material(Shader.Find(text));
			else if (type == typeof(TextAsset[])) value = Array.ConvertAll(text.Split(','), n => new TextAsset(n, ""));
			else if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject at = Relative(c.gameObjectRef, text);
				value = at.GetComponent(type) ?? at.AddComponent(type);
			}
			else value = Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
			if (p != null) p.SetValue(c, value); else f.SetValue(c, value);
		}

		// An array or list field holds one element for each Extra line naming it ("Class.field"), in line order, at the
		// line's path under the owner's object.
		static Array Elements(Component owner, FieldInfo f, Type et, int depth, Queue<(Component, int)> queue)
		{
			List<object> items = new List<object>();
			bool isObject = et == typeof(GameObject);
			// The lines of the owner's own class, else those of the nearest base class that has some (pages that share a
			// field hold different elements).
			string key = f.DeclaringType.Name + "." + f.Name;
			for (Type t = owner.GetType(); t != f.DeclaringType; t = t.BaseType)
				if (Extra.Exists(l => l.owner == t.Name + "." + f.Name)) { key = t.Name + "." + f.Name; break; }
			if (isObject || typeof(Component).IsAssignableFrom(et))
				foreach (var line in Extra)
				{
					if (line.owner != key) continue;
					GameObject go = owner.gameObjectRef;
					foreach (string part in (line.path ?? "").Split('/'))
						if (part.Length > 0) go = Child(go, part);
					go.placed = true;
					AddComponents(go, line.components);
					items.Add(isObject ? go : (object)(go.GetComponent(et) ?? go.AddComponent(et)));
					Enqueue(go, depth + 1, queue);
				}
			Array a = Array.CreateInstance(et, items.Count);
			for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
			return a;
		}

		// The object at a path from go: "." go, ".." its parent, a name that child.
		static GameObject Relative(GameObject go, string path)
		{
			foreach (string part in path.Split('/'))
				go = part == "." ? go : part == ".." ? go.transform.parentRef.gameObject : Child(go, part);
			return go;
		}

		// The direct child with this name, made if there is none (an asset's children are assets too).
		static GameObject Child(GameObject parent, string name)
		{
			foreach (Transform c in parent.transform.children)
				if (c.name == name) return c.gameObject;
			GameObject go = new GameObject(name);
			go.isAsset = parent.isAsset;
			go.transform.SetParentRaw(parent.transform);
			return go;
		}

		static bool Own(Type t)
		{
			return t.Assembly != typeof(Object).Assembly;
		}

		// Breadth first over the game's components below top: null serialized references get what the scene held.
		static void Fill(GameObject top)
		{
			Queue<(Component, int)> queue = new Queue<(Component, int)>();
			Enqueue(top, 0, queue);
			while (queue.Count > 0)
			{
				(Component c, int depth) = queue.Dequeue();
				for (Type t = c.GetType(); t != null && Own(t); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Flags))
						if (Cloner.Serialized(f) && (f.GetValue(c) == null || EmptyList(f.GetValue(c)))) FillField(c, f, depth, top, queue);
			}
		}

		// An empty array or list the class starts with: what the scene held replaces it, as the engine's loading does.
		static bool EmptyList(object v)
		{
			return v is System.Collections.IList l && l.Count == 0 && (v is Array || v.GetType().IsGenericType);
		}

		// The game's components on go and below it, with their depth below the object the build started from.
		static void Enqueue(GameObject go, int depth, Queue<(Component, int)> queue)
		{
			foreach (Component c in go.components)
				if (!(c is Transform) && Own(c.GetType())) queue.Enqueue((c, depth));
			foreach (Transform ch in go.transform.children.ToArray()) Enqueue(ch.gameObject, depth + 1, queue);
		}

		static void FillField(Component owner, FieldInfo f, int depth, GameObject top, Queue<(Component, int)> queue)
		{
			Type ft = f.FieldType;
			if (ft == typeof(string)) { f.SetValue(owner, ""); return; }
			if (ft.IsArray && ft.GetArrayRank() == 1) { f.SetValue(owner, Elements(owner, f, ft.GetElementType(), depth, queue)); return; }
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(ft);
				foreach (object item in Elements(owner, f, ft.GetGenericArguments()[0], depth, queue)) list.Add(item);
				f.SetValue(owner, list);
				return;
			}
			if (!typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject))
			{
				if (Own(ft) && ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(owner, Activator.CreateInstance(ft));
				return;
			}
			bool isComponent = ft != typeof(GameObject);
			if (isComponent && (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour))) return;
			// A "Class.field" line with a null path: the scene left the field empty. A path from "." or "..": the field points
			// at the object at that path from the owner's object ("." that object, "..": its parent), with the line's
			// components, or at its component of the field's type.
			var to = Extra.Find(l => l.owner == f.DeclaringType.Name + "." + f.Name && (l.path == null || l.path.StartsWith(".")));
			if (to.owner != null)
			{
				if (to.path == null) return;
				GameObject at = Relative(owner.gameObjectRef, to.path);
				AddComponents(at, to.components);
				f.SetValue(owner, isComponent ? (object)at.GetComponent(ft) : at);
				return;
			}
			string lower = f.Name.ToLowerInvariant();
			bool prefab = lower.Contains("prefab") || lower.Contains("prefub");
			GameObject holder = null;
			if (!prefab)
			{
				foreach (Transform ch in owner.transform.children)
					if (ch.name == f.Name) { holder = ch.gameObject; break; }
				if (holder == null && isComponent && Own(ft))
				{
					Component found = FindExisting(owner, ft, top);
					if (found != null) { f.SetValue(owner, found); return; }
				}
			}
			if (holder == null)
			{
				if (depth >= MaxDepth) return;
				if (prefab)
				{
					holder = new GameObject(f.Name);
					holder.isAsset = true;
				}
				else holder = Child(owner.gameObjectRef, f.Name);
				ApplyExtra(f.DeclaringType.Name + "." + f.Name, holder);
			}
			Component value = null;
			if (isComponent)
			{
				value = holder.GetComponent(ft);
				if (value == null) value = holder.AddComponent(ft);
			}
			f.SetValue(owner, isComponent ? (object)value : holder);
			Enqueue(holder, depth + 1, queue);
		}

		// The nearest instance of an own class: the owner's object and its ancestors (their components, then the
		// objects their fields hold, and what those hold in turn), then the objects the Extra lines placed, then the
		// running RootScene's managers (the RootManager object's components and what they hold).
		static Component FindExisting(Component owner, Type type, GameObject top)
		{
			for (Transform t = owner.transform; t != null; t = t.parentRef)
			{
				foreach (Component c in t.gameObject.components)
					if (c != owner && type.IsInstanceOfType(c)) return c;
				foreach (Component c in t.gameObject.components)
				{
					if (c == owner) continue;
					Component held = Held(c, type, owner);
					if (held != null) return held;
				}
			}
			foreach (GameObject go in top.transform.Walk())
			{
				Component p = go.placed ? go.GetComponent(type) : null;
				if (p != null && p != owner) return p;
			}
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag != "RootManager") continue;
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c)) return c;
					Component held = Held(c, type, owner);
					if (held != null) return held;
				}
			}
			return null;
		}

		// What an own component's fields hold: the components they point at, and those on the objects they point at.
		static IEnumerable<Component> HeldAll(Component c)
		{
			for (Type t = c.GetType(); t != null && Own(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsStatic) continue;
					object v = f.GetValue(c);
					Component vc = v as Component;
					if (vc != null && !vc.destroyed) yield return vc;
					GameObject vg = v as GameObject;
					if (vg != null && !vg.destroyed)
						foreach (Component x in vg.components) yield return x;
				}
		}

		// Breadth first through what c holds, a few steps deep.
		static Component Held(Component c, Type type, Component owner)
		{
			List<Component> level = new List<Component> { c };
			HashSet<Component> seen = new HashSet<Component>(level);
			for (int hop = 0; hop < 3 && level.Count > 0; hop++)
			{
				List<Component> next = new List<Component>();
				foreach (Component x in level)
					foreach (Component h in HeldAll(x))
					{
						if (h == owner || !seen.Add(h)) continue;
						if (h != owner && type.IsInstanceOfType(h)) return h;
						next.Add(h);
					}
				level = next;
			}
			return null;
		}
	}
}
