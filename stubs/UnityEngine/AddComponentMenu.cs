// Stand-in for the game engine's AddComponentMenu attribute (see DESIGN.md): an editor menu entry, kept for the record.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class AddComponentMenu : System.Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
