// Stand-in for the game engine's Texture2D (see DESIGN.md): a blank placeholder of the image's size.
namespace UnityEngine {
	public class Texture2D : Texture {
		internal Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}
}
