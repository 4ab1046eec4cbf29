// Stand-in for the game engine's Material (see DESIGN.md): keeps its shader, texture, offsets and render queue.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) {
			this.shader = shader;
		}

		internal Shader shader { get; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		// The transparent queue, where the game's sprite shaders draw.
		public int renderQueue { get; set; } = 3000;

		// A new table each time, so a copy made by Instantiate keeps its own offsets.
		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets = new Dictionary<string, Vector2>(offsets);
			offsets[propertyName] = offset;
		}
	}
}
