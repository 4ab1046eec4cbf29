// Stand-in for the game engine's Touch (see DESIGN.md): one finger on the screen in one frame.
namespace UnityEngine {
	public struct Touch {
		public Touch(int fingerId, Vector2 position, TouchPhase phase) {
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}

		public int fingerId { get; }
		// Screen pixels, origin at the bottom left.
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}
}
