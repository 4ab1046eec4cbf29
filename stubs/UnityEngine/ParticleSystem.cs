// Stand-in for the game engine's ParticleSystem (see DESIGN.md): keeps whether it plays; emits nothing.
namespace UnityEngine {
	public class ParticleSystem : Component {
		bool playing;

		public void Play() {
			playing = true;
		}

		public void Pause() {
			playing = false;
		}
	}
}
