// Stand-in for the game engine's BoxCollider (see DESIGN.md): a box in the object's local space.
namespace UnityEngine {
	public class BoxCollider : Collider {
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
	}
}
