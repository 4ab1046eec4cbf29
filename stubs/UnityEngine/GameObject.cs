// Stand-in for the game engine's GameObject (see DESIGN.md): name, tag, active state, components, lookups, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool placed;
		bool selfActive = true;
		Transform trans;

		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when a tag that is not
		/// defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			trans = new Transform();
			trans.gameObjectRef = this;
			components.Add(trans);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parentRef)
					if (!t.gameObjectRef.selfActive) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool wasActive = activeInHierarchy;
			selfActive = value;
			bool nowActive = activeInHierarchy;
			if (wasActive != nowActive) Engine.ActivationChanged(this, nowActive);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
				throw new ArgumentException("AddComponent: " + componentType + " is not a component class");
			if (componentType == typeof(Transform)) return trans;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObjectRef = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in trans.Walk())
			{
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject go in trans.Walk())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is T && !c.destroyed) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		// messages

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Engine.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}


		// lookups

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool fromRoot = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.name != first || (fromRoot && go.trans.parentRef != null)) continue;
					GameObject hit = go;
					if (rest != null)
					{
						Transform t = go.trans.Find(rest);
						hit = t != null ? t.gameObjectRef : null;
					}
					if (hit != null && hit.activeInHierarchy) return hit;
				}
				return null;
			}
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
