// Stand-in for the game engine's AssetBundleRequest (see DESIGN.md): an asset load from a bundle, done at once.
namespace UnityEngine {
	public class AssetBundleRequest : AsyncOperation {
		internal AssetBundleRequest(Object asset) {
			this.asset = asset;
			Complete();
		}

		public Object asset { get; }
	}
}
