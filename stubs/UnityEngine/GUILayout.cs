// Stand-in for the game engine's immediate-mode GUILayout: a renderer, so it draws nothing and no button is ever pressed.
namespace UnityEngine {
	public static class GUILayout {
		public static void Label(string text) {
		}

		public static bool Button(string text) {
			return false;
		}

		public static void BeginHorizontal() {
		}

		public static void EndHorizontal() {
		}
	}
}
