// Stand-in for the game engine's Time (see DESIGN.md): simulated time, 1/30 s a frame, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
		public static float time { get { return (float)Engine.time; } }
		public static float fixedTime { get { return (float)Engine.time; } }
		public static int frameCount { get { return Engine.frame; } }
	}
}
