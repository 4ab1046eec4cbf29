// Stand-in for the game engine's Shader (see DESIGN.md): known by name only; nothing is drawn.
namespace UnityEngine {
	public class Shader : Object {
		public static Shader Find(string name) {
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}
