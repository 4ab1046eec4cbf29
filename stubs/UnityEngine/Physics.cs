// Stand-in for the game engine's Physics (see DESIGN.md): rays against the enabled box colliders of active objects.
using System;

namespace UnityEngine {
	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		// The nearest hit within distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			return Raycast(ray, out hitInfo, distance, null);
		}

		// The nearest hit among the colliders that only accepts (all when null): a camera's event mask.
		internal static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, Predicate<Collider> only) {
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider))) {
				BoxCollider box = (BoxCollider)o;
				if (!box.enabled || only != null && !only(box)) continue;
				float t;
				if (HitBox(box, ray, out t) && t <= distance && t < best) {
					best = t;
					hitInfo = new RaycastHit(box);
				}
			}
			return hitInfo.collider != null;
		}

		// Slab test in the box's local space; the ray's parameter is the same there (the map is affine).
		static bool HitBox(BoxCollider box, Ray ray, out float t) {
			t = 0f;
			Vector3 o = box.transform.InverseTransformPoint(ray.origin);
			Vector3 d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 half = box.size * 0.5f;
			Vector3 c = box.center;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
			float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) };
			float[] hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
			double tmin = 0.0, tmax = double.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(dd[i]) < 1e-9) {
					if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
					continue;
				}
				double t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				if (t1 > t2) { double s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			t = (float)tmin;
			return true;
		}
	}
}
