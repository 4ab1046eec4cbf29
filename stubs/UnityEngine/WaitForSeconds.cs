// Stand-in for the game engine's WaitForSeconds (see DESIGN.md): a coroutine waits this much simulated time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
