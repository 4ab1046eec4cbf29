// Stand-in for the game engine's Component (see DESIGN.md): a part of a GameObject.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity components always belong to a GameObject; a bare one here gives null for transform and
	/// throws on GetComponent.
	/// </summary>
	public class Component : Object
	{
		internal GameObject gameObjectRef;
		internal bool awoken;

		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef == null ? null : gameObjectRef.transform; } }

		internal override string GetName() { return gameObjectRef == null ? base.GetName() : gameObjectRef.name; }
		internal override void SetName(string value) { if (gameObjectRef == null) base.SetName(value); else gameObjectRef.name = value; }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
	}
}
