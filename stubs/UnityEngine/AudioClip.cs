// Stand-in for the game engine's AudioClip (see DESIGN.md): a named sound of a length; no samples are held.
namespace UnityEngine {
	public class AudioClip : Object {
		internal const int Frequency = 44100;

		internal AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}

		// Seconds.
		internal float length { get; }
		public int samples { get { return (int)(length * Frequency); } }
	}
}
