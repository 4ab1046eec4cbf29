// Stand-in for the game engine's Light (see DESIGN.md): a component that is on or off; lights nothing.
namespace UnityEngine {
	public class Light : Behaviour {
	}
}
