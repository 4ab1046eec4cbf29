// Stand-in for the game engine's Collider (see DESIGN.md): what Physics.Raycast can hit while enabled.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}
}
