// Stand-in for the game engine's Ray (see DESIGN.md).
namespace UnityEngine {
	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			float m = direction.magnitude;
			this.direction = m > 0f ? direction / m : direction;
		}
	}
}
