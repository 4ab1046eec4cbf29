// Stand-in for the game engine's AsyncOperation (see DESIGN.md): a background load a coroutine can wait on.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		bool finished;
		float done;

		public bool isDone { get { return finished; } }
		public float progress { get { return done; } }

		internal void Complete()
		{
			finished = true;
			done = 1f;
		}
	}
}
