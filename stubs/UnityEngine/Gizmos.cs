// Stand-in for the game engine's Gizmos (see DESIGN.md): editor-only drawing, which a headless run never shows.
namespace UnityEngine {
	public static class Gizmos {
		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		public static void DrawLine(Vector3 from, Vector3 to) {
			// Nothing is drawn: there is no editor view.
		}
	}
}
