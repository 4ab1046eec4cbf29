// Stand-in for the game engine's SendMessageOptions (see DESIGN.md).
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
