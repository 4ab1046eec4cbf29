// Stand-in for the game engine's Behaviour (see DESIGN.md): a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && !destroyed && gameObjectRef != null && gameObjectRef.activeInHierarchy)
					Messages.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal bool enabledRaw { get { return isEnabled; } set { isEnabled = value; } }
	}
}
