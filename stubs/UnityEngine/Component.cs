// Stand-in for the game engine's Component (see DESIGN.md): a part of a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectRef;
		internal bool awoken;

		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef == null ? null : gameObjectRef.transform; } }

		internal override string GetName() { return gameObjectRef == null ? base.GetName() : gameObjectRef.name; }
		internal override void SetName(string value) { if (gameObjectRef == null) base.SetName(value); else gameObjectRef.name = value; }

		public string tag
		{
			get { return gameObjectRef.tag; }
			set { gameObjectRef.tag = value; }
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
		public Component GetComponent(string type) { return gameObjectRef.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return gameObjectRef.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return gameObjectRef.GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObjectRef.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObjectRef.BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { gameObjectRef.BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObjectRef.BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObjectRef.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessageUpwards(methodName, value, options); }
	}
}
