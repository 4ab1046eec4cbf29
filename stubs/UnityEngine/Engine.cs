// Part of the game engine stand-in (see DESIGN.md): the deterministic frame loop the player and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances the clock by exactly 1/30 s (times Time.timeScale), so runs repeat
		/// exactly; Unity instead measures how long each frame really took.
		/// </summary>
		public const float FrameSeconds = 1f / 30f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<string> pendingLevels = new List<string>();
		static readonly List<AsyncOperation> pendingLevelOps = new List<AsyncOperation>();
		static int suspendAwake;

		internal static double time;
		internal static int frame;

		// Every error and exception the scripts raised, in order (they are also written to standard error).
		public static readonly List<string> Errors = new List<string>();

		// Set by Application.Quit; the player ends its run when it sees it.
		public static bool QuitRequested { get; private set; }

		// Runs one frame of 1/30 s: level loads, Start, Update, invokes, coroutines, LateUpdate, OnGUI, destroys.
		public static void Step()
		{
			// What was destroyed between frames (by the player's commands) is gone before the next frame.
			RunDestroys();
			frame++;
			time += FrameSeconds * Time.timeScale;

			for (int i = 0; i < pendingLevels.Count; i++)
			{
				try
				{
					SceneBuilder.BuildScene(pendingLevels[i]);
				}
				catch (Exception e)
				{
					LogException(e);
				}
				pendingLevelOps[i].Complete();
			}
			pendingLevels.Clear();
			pendingLevelOps.Clear();

			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (!b.started && Live(b)) { b.started = true; Messages.Call(b, "Start"); }
			foreach (MonoBehaviour b in all)
				if (b.started && Live(b)) Messages.Call(b, "Update");

			RunInvokes();
			RunCoroutines();

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Live(b)) Messages.Call(b, "LateUpdate");

			// The immediate-mode GUI, once a frame: what it lays out replaces the last frame's.
			GUILayout.Laid.Clear();
			// OnGUI runs once per frame here, for each live behaviour in turn, unlike Unity, which
			// calls it at least twice a frame (a layout pass and a repaint pass) plus once for
			// each input event.
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Live(b)) { GUILayout.current = b; Messages.Call(b, "OnGUI"); }
			GUILayout.current = null;

			RunDestroys();
		}

		// Runs frames until this much simulated (unscaled) time has passed.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameSeconds);
			if (frames < 1 && seconds > 0) frames = 1;
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		// Drops every object, coroutine and timer and sets time back to 0 (for tests).
		public static void Reset()
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingAwake.Clear();
			pendingLevels.Clear();
			pendingLevelOps.Clear();
			Errors.Clear();
			GUILayout.Reset();
			suspendAwake = 0;
			time = 0;
			frame = 0;
			Time.timeScale = 1f;
			Random.Reset();
			QuitRequested = false;
			Application.loadedLevelName = "";
		}

		static bool Live(Behaviour b)
		{
			GameObject go = b.gameObjectRef;
			return !b.destroyed && b.enabled && !go.isAsset && go.activeInHierarchy;
		}

		internal static void LogError(string message)
		{
			Errors.Add(message);
			Console.Error.WriteLine(message);
		}

		internal static void LogException(Exception e)
		{
			LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && !b.gameObjectRef.isAsset) Messages.Call(b, "OnApplicationQuit");
			QuitRequested = true;
		}

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLevels.Add(name);
			pendingLevelOps.Add(op);
			return op;
		}

		// objects

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (!go.destroyed && !go.isAsset) yield return go;
			}
		}

		static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		// A component class by name over the loaded assemblies.
		internal static Type FindType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found)) return found;
			LoadReferences();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
			}
			if (found != null) typeCache[name] = found;
			return found;
		}

		static bool referencesLoaded;

		// The game's assembly may not be loaded yet when a scene is built by name: load what the program references.
		static void LoadReferences()
		{
			if (referencesLoaded) return;
			referencesLoaded = true;
			Assembly entry = Assembly.GetEntryAssembly();
			if (entry == null) return;
			foreach (AssemblyName n in entry.GetReferencedAssemblies())
			{
				try { Assembly.Load(n); }
				catch (Exception) { }
			}
		}

		// Awake waits while a tree of objects is being built, so that every reference is set first.
		internal static void SuspendAwake() { suspendAwake++; }

		internal static void ResumeAwake()
		{
			if (--suspendAwake > 0) return;
			Component[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component c in list) TryAwake(c);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);
			if (suspendAwake > 0) pendingAwake.Add(c);
			else TryAwake(c);
		}

		static void TryAwake(Component c)
		{
			GameObject go = c.gameObjectRef;
			if (c.awoken || c.destroyed || go.isAsset || !go.activeInHierarchy) return;
			c.awoken = true;
			Messages.Call(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !b.destroyed && go.activeInHierarchy) Messages.Call(c, "OnEnable");
		}

		// The objects whose active-in-hierarchy state flips with go's (go and below it, down to objects inactive themselves).
		static void Affected(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform c in go.transform.children.ToArray())
				if (c.gameObjectRef.activeSelf) Affected(c.gameObjectRef, into);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset) return;
			List<GameObject> list = new List<GameObject>();
			Affected(go, list);
			foreach (GameObject o in list)
			{
				foreach (Component c in o.components.ToArray())
				{
					if (c.destroyed) continue;
					if (nowActive)
					{
						if (!c.awoken) { if (suspendAwake == 0) TryAwake(c); }
						else if (c is Behaviour && ((Behaviour)c).enabled) Messages.Call(c, "OnEnable");
					}
					else
					{
						if (c.awoken && c is Behaviour && ((Behaviour)c).enabled) Messages.Call(c, "OnDisable");
						if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
					}
				}
			}
		}

		// destruction

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add((obj, time + Math.Max(0f, delay)));
		}

		static void RunDestroys()
		{
			List<Object> due = new List<Object>();
			for (int i = 0; i < destroys.Count; i++)
				if (destroys[i].time <= time + 1e-6) { due.Add(destroys[i].obj); destroys.RemoveAt(i); i--; }
			foreach (Object o in due) DestroyNow(o);
			if (due.Count > 0)
			{
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>(go.transform.Walk());
				if (go.activeInHierarchy && !go.isAsset)
					foreach (GameObject o in tree)
						if (o.activeInHierarchy)
							foreach (Component c in o.components.ToArray())
								if (c.awoken && !c.destroyed && c is Behaviour && ((Behaviour)c).enabled) Messages.Call(c, "OnDisable");
				foreach (GameObject o in tree)
					foreach (Component c in o.components.ToArray())
						if (c.awoken && !c.destroyed) Messages.Call(c, "OnDestroy");
				go.transform.SetParentRaw(null);
				foreach (GameObject o in tree) MarkDestroyed(o);
			}
			else if (comp != null)
			{
				if (comp is Transform) { LogError("Destroying the transform component is not permitted; destroy the GameObject instead."); return; }
				GameObject owner = comp.gameObjectRef;
				if (comp.awoken && owner.activeInHierarchy && comp is Behaviour && ((Behaviour)comp).enabled) Messages.Call(comp, "OnDisable");
				if (comp.awoken) Messages.Call(comp, "OnDestroy");
				owner.components.Remove(comp);
				Forget(comp);
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) Forget(c);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			StopCoroutines(mb, null);
			invokes.RemoveAll(i => i.owner == mb);
		}

		// coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObjectRef.activeInHierarchy)
			{
				LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && !co.done && (methodName == null || co.methodName == methodName))
					Finish(co);
		}

		static void Finish(Coroutine co)
		{
			if (co.done) return;
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine w in co.waiters.ToArray())
			{
				w.blocked = false;
				if (!w.done) Advance(w);
			}
			co.waiters.Clear();
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					Finish(co);
					return;
				}
				if (co.done) return;
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.stack.Push(nested); continue; }
				Coroutine other = y as Coroutine;
				if (other != null)
				{
					if (other.done) continue;
					co.blocked = true;
					other.waiters.Add(co);
					return;
				}
				co.resumeFrame = frame + 1;
				co.resumeTime = 0;
				co.poll = null;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) co.resumeTime = time + ws.seconds;
				else if (y != null && IsDoneProperty(y.GetType()) != null) co.poll = y;
				return;
			}
		}

		static readonly Dictionary<Type, PropertyInfo> doneProps = new Dictionary<Type, PropertyInfo>();

		// Anything with a public bool isDone (AsyncOperation and its subclasses, WWW) is waited on until it is done.
		static PropertyInfo IsDoneProperty(Type t)
		{
			PropertyInfo p;
			if (!doneProps.TryGetValue(t, out p))
			{
				p = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
				if (p != null && p.PropertyType != typeof(bool)) p = null;
				doneProps[t] = p;
			}
			return p;
		}

		static bool Ready(Coroutine co)
		{
			if (co.blocked || frame < co.resumeFrame || time + 1e-6 < co.resumeTime) return false;
			return co.poll == null || (bool)IsDoneProperty(co.poll.GetType()).GetValue(co.poll);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !Ready(co)) continue;
				if (co.owner.destroyed) { Finish(co); continue; }
				Advance(co);
			}
		}

		// invokes

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new InvokeCall { owner = owner, method = method, due = time + delay });
		}

		static void RunInvokes()
		{
			foreach (InvokeCall c in invokes.ToArray())
			{
				if (c.due > time + 1e-6) continue;
				invokes.Remove(c);
				if (c.owner.destroyed) continue;
				MethodInfo m = Messages.Find(c.owner.GetType(), c.method, null);
				if (m == null || m.GetParameters().Length != 0)
					LogError("Trying to Invoke method: " + c.owner.GetType().Name + "." + c.method + " couldn't be called.");
				else Messages.Invoke(c.owner, m, null);
			}
		}
	}
}
