// Stand-in for the SpriteStudio player's animation asset (see DESIGN.md): a named animation of a fixed number of frames.
using UnityEngine;

public class SsAnimation : Object {

	// Every stand-in animation lasts one second at 30 frames a second; its parts' user-data keys sit on the middle frame.
	internal const int FrameCount = 30;
	internal const int FPS = 30;

	internal int EndFrame { get { return FrameCount - 1; } }

	internal int UserDataFrame { get { return FrameCount / 2; } }

	internal SsAnimation (string animationName) {
		name = animationName;
	}
}
