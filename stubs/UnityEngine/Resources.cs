// Stand-in for the game engine's Resources (see DESIGN.md).
namespace UnityEngine {
	public static class Resources {
		// Assets nothing refers to any more are the garbage collector's; done at once.
		public static AsyncOperation UnloadUnusedAssets() {
			System.GC.Collect();
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}
