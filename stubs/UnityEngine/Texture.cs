// Stand-in for the game engine's Texture (see DESIGN.md): an image's size; no pixels are drawn.
namespace UnityEngine {
	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
