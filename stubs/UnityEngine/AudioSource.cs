// Stand-in for the game engine's AudioSource (see DESIGN.md): plays a clip over simulated time; no sound is made.
namespace UnityEngine {
	public class AudioSource : Behaviour {
		bool playing;
		float endTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;

		public void Play() {
			Play(0UL);
		}

		// delay in samples at 44.1 kHz.
		public void Play(ulong delay) {
			if (clip == null) return;
			playing = true;
			endTime = Time.time + (float)delay / AudioClip.Frequency + clip.length;
		}

		public void Stop() {
			playing = false;
		}

		// Until the clip has run its length, or for ever when looping.
		public bool isPlaying {
			get { return playing && clip != null && (loop || Time.time < endTime); }
		}
	}
}
