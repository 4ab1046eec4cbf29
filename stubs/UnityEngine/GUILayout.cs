// Stand-in for the game engine's immediate-mode GUILayout: draws nothing; keeps what the last OnGUI calls laid out (the
// player's show lists it), and a button the player tapped is pressed in the next OnGUI.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUILayout {
		// The labels and buttons of the last frame's OnGUI calls, in order, each with the behaviour that laid it out.
		public static readonly List<(MonoBehaviour by, bool button, string text)> Laid = new List<(MonoBehaviour, bool, string)>();
		internal static MonoBehaviour current;
		static string pressed;

		public static void Label(string text) {
			Laid.Add((current, false, text));
		}

		public static bool Button(string text) {
			Laid.Add((current, true, text));
			if (pressed != text) return false;
			pressed = null;
			return true;
		}

		public static void BeginHorizontal() {
		}

		public static void EndHorizontal() {
		}

		/// <summary>A tap on a button the last OnGUI laid out: that Button call returns true once, in the next OnGUI.</summary>
		public static bool Press(string text) {
			if (!Laid.Exists(l => l.button && l.text == text)) return false;
			pressed = text;
			return true;
		}

		internal static void Reset() {
			Laid.Clear();
			pressed = null;
		}
	}
}
