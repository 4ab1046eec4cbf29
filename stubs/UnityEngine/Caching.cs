// Stand-in for the game engine's Caching (see DESIGN.md): the download cache behind WWW.LoadFromCacheOrDownload.
namespace UnityEngine {
	public static class Caching {
		// The cache is a plain folder, usable from the start.
		public static bool ready { get { return true; } }
	}
}
