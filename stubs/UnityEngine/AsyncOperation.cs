// Stand-in for the game engine's AsyncOperation (see DESIGN.md): a background load a coroutine can wait on.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		bool finished;

		public bool isDone { get { return finished; } }

		internal void Complete()
		{
			finished = true;
		}
	}
}
