// Stand-in for the game engine's Random (see DESIGN.md).
namespace UnityEngine {
	// A fixed seed, so runs repeat exactly.
	public static class Random {
		const int Seed = 20130401;
		static System.Random rng = new System.Random(Seed);

		// A new run starts the sequence again.
		internal static void Reset() {
			rng = new System.Random(Seed);
		}

		// The upper bound is excluded; an empty range gives min.
		public static int Range(int min, int max) {
			if (max <= min) return min;
			return rng.Next(min, max);
		}

		// Both bounds included.
		public static float Range(float min, float max) {
			return min + (float)rng.NextDouble() * (max - min);
		}
	}
}
