// Stand-in for the game engine's TextAsset (see DESIGN.md): a named text held in an asset bundle.
namespace UnityEngine {
	public class TextAsset : Object {
		internal TextAsset(string name, string text) {
			this.name = name;
			this.text = text;
		}

		public string text { get; }
	}
}
