// Stand-in for the game engine's ExecuteInEditMode attribute (see DESIGN.md): no editor here, so it changes nothing.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : System.Attribute
	{
	}
}
