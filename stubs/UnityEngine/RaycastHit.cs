// Stand-in for the game engine's RaycastHit (see DESIGN.md): what Physics.Raycast hit.
namespace UnityEngine {
	public struct RaycastHit {
		internal RaycastHit(Collider collider) { this.collider = collider; }

		public Collider collider { get; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
}
