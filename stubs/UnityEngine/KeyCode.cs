// Stand-in for the game engine's KeyCode (see DESIGN.md): the keys the game reads (Escape is the phone's back key).
namespace UnityEngine {
	public enum KeyCode {
		None = 0,
		Escape = 27
	}
}
