// Stand-in for the game engine's YieldInstruction (see DESIGN.md): base of what a coroutine waits on.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
