// Stand-in for the game engine's Material (see DESIGN.md): keeps its shader, texture, offsets and render queue.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) {
			this.shader = shader;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		// The transparent queue, where the game's sprite shaders draw.
		public int renderQueue { get; set; } = 3000;

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets[propertyName] = offset;
		}
	}
}
