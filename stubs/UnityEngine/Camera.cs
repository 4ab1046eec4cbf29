// Stand-in for the game engine's Camera (see DESIGN.md): an orthographic view of the 640 x 1136 screen; draws nothing.
namespace UnityEngine {
	// The screen's height spans 2 world units about the camera's position (as NGUI's UI root
	// expects), along its rotated axes; a screen point's z is the distance ahead of the camera.
	public class Camera : Behaviour {
		// Rays start this far behind the camera, so objects on its own plane are hit.
		const float Near = -10f;

		// Half the screen's height in world units.
		const float OrthographicSize = 1f;

		// The camera that renders: the first enabled one on an active object.
		public static Camera current {
			get {
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}

		// The drawing order: a camera of greater depth draws over the others (and NGUI asks it first for touches).
		public float depth;

		float UnitsPerPixel { get { return OrthographicSize / (Screen.height * 0.5f); } }

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float k = UnitsPerPixel;
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			float k = UnitsPerPixel;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / k + Screen.width * 0.5f, local.y / k + Screen.height * 0.5f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, Near)), transform.rotation * Vector3.forward);
		}
	}
}
