// Stand-in for the game engine's Screen (see DESIGN.md): a portrait phone screen of 640 x 1136.
namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}
}
