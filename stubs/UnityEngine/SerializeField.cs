// Stand-in for the game engine's SerializeField attribute (see DESIGN.md): a non-public field the scene fills.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute
	{
	}
}
