// Stand-in for the game engine's SystemInfo (see DESIGN.md): the device is an Android phone, like Application.platform.
namespace UnityEngine {
	public static class SystemInfo {
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
	}
}
