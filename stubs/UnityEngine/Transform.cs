// Stand-in for the game engine's Transform (see DESIGN.md): position, rotation, scale and the parent/children tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		/// <summary>
		/// Internal here; Unity's Transform.localRotation is public.
		/// </summary>
		internal Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles
		{
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler(value); }
		}

		internal Matrix4x4 LocalToWorld()
		{
			Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
			return parentRef == null ? m : parentRef.LocalToWorld() * m;
		}

		public Matrix4x4 worldToLocalMatrix { get { return LocalToWorld().inverse; } }

		public Vector3 position
		{
			get { return parentRef == null ? localPos : parentRef.LocalToWorld().MultiplyPoint3x4(localPos); }
			set { localPos = parentRef == null ? value : parentRef.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? localRot : parentRef.rotation * localRot; }
			set { localRot = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// The scales are multiplied axis by axis and parent rotation is ignored; Unity's
		/// lossyScale also takes rotated parents into account.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScl;
				for (Transform p = parentRef; p != null; p = p.parentRef)
					s = new Vector3(s.x * p.localScl.x, s.y * p.localScl.y, s.z * p.localScl.z);
				return s;
			}
		}

		public Vector3 TransformPoint(Vector3 position) { return LocalToWorld().MultiplyPoint3x4(position); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformPoint(Vector3 position) { return worldToLocalMatrix.MultiplyPoint3x4(position); }

		// Setting the parent keeps the world position, rotation and (as far as it can) scale, as the engine does.
		public Transform parent
		{
			get { return parentRef; }
			set
			{
				if (value == parentRef) return;
				for (Transform p = value; p != null; p = p.parentRef)
					if (p == this) { Engine.LogError("Cannot make " + name + " a child of its own descendant"); return; }
				bool wasActive = gameObjectRef.activeInHierarchy;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scl = lossyScale;
				SetParentRaw(value);
				position = pos;
				rotation = rot;
				Vector3 ps = parentRef == null ? Vector3.one : parentRef.lossyScale;
				localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
				if (gameObjectRef.activeInHierarchy != wasActive) Engine.ActivationChanged(gameObjectRef, !wasActive);
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		internal void SetParentRaw(Transform value)
		{
			if (parentRef != null) parentRef.children.Remove(this);
			parentRef = value;
			if (value != null) value.children.Add(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentRef != null) t = t.parentRef;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new System.ArgumentOutOfRangeException("index", "Transform child out of bounds");
			return children[index];
		}

		// A child by name, or by a path of names separated by '/'; inactive children count too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				if (part == "..") { t = t.parentRef; if (t == null) return null; continue; }
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// This object and all below it, parents before children.
		internal IEnumerable<GameObject> Walk()
		{
			yield return gameObjectRef;
			foreach (Transform c in children.ToArray())
				foreach (GameObject go in c.Walk())
					yield return go;
		}
	}
}
