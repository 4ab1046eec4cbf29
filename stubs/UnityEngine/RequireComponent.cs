// Stand-in for the game engine's RequireComponent attribute (see DESIGN.md): AddComponent adds the required one first.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public readonly System.Type m_Type0;

		public RequireComponent(System.Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
