// Stand-in for the game engine's RuntimePlatform (see DESIGN.md).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}
}
