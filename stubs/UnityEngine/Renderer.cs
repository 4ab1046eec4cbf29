// Stand-in for the game engine's Renderer (see DESIGN.md): keeps its materials; draws nothing.
namespace UnityEngine {
	public class Renderer : Component {
		Material[] mats = new Material[0];

		public Material[] materials {
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// The first material; a renderer without one gets a fresh material.
		public Material material {
			get {
				if (mats.Length == 0) mats = new Material[] { new Material((Shader)null) };
				return mats[0];
			}
		}
	}
}
