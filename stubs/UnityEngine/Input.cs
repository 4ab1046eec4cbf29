// Stand-in for the game engine's Input (see DESIGN.md): the touches and keys the player feeds, frame by frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// The feed methods queue input on the frames after the current one (Time.frameCount), one
	// gesture after another. As on a phone, touch 0 also drives mouse button 0 and mousePosition.
	public static class Input {
		class Frame {
			public int number;
			public Touch[] touches = new Touch[0];
			public KeyCode keyDown = KeyCode.None;
			public KeyCode keyUp = KeyCode.None;
		}

		static readonly List<Frame> frames = new List<Frame>();
		static int lastFrameSeen = -1;
		static Vector3 lastTouchPosition;
		// Frames between two fed points of a drag.
		const int DragSteps = 3;

		static Frame Current() {
			Check();
			int f = Time.frameCount;
			for (int i = frames.Count - 1; i >= 0; i--)
				if (frames[i].number == f) return frames[i];
			return null;
		}

		// Drops past frames, keeping where touch 0 last was; a clock set back (Engine.Reset) drops all.
		static void Check() {
			int f = Time.frameCount;
			if (f < lastFrameSeen) {
				frames.Clear();
				lastTouchPosition = Vector3.zero;
			}
			lastFrameSeen = f;
			while (frames.Count > 0 && frames[0].number < f) {
				if (frames[0].touches.Length > 0) lastTouchPosition = frames[0].touches[0].position;
				frames.RemoveAt(0);
			}
		}

		static Frame Next() {
			Check();
			int n = Time.frameCount + 1;
			if (frames.Count > 0 && frames[frames.Count - 1].number >= n) n = frames[frames.Count - 1].number + 1;
			Frame frame = new Frame();
			frame.number = n;
			frames.Add(frame);
			return frame;
		}

		/// <summary>A tap at screen point (x, y): touch began on the next frame, ended on the one after.</summary>
		public static void FeedTouch(float x, float y) {
			Vector2 p = new Vector2(x, y);
			Next().touches = new Touch[] { new Touch(0, p, TouchPhase.Began) };
			Next().touches = new Touch[] { new Touch(0, p, TouchPhase.Ended) };
		}

		/// <summary>A drag through screen points: began at the first, moved (3 frames a leg; stationary
		/// where a point repeats the last) to each next one, ended at the last on the following frame.</summary>
		public static void FeedDrag(params Vector2[] points) {
			if (points == null || points.Length == 0) return;
			Next().touches = new Touch[] { new Touch(0, points[0], TouchPhase.Began) };
			for (int i = 1; i < points.Length; i++) {
				Vector2 a = points[i - 1], b = points[i];
				bool still = a.x == b.x && a.y == b.y;
				for (int s = 1; s <= DragSteps; s++) {
					float t = (float)s / DragSteps;
					Vector2 p = new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
					Next().touches = new Touch[] { new Touch(0, p, still ? TouchPhase.Stationary : TouchPhase.Moved) };
				}
			}
			Next().touches = new Touch[] { new Touch(0, points[points.Length - 1], TouchPhase.Ended) };
		}

		/// <summary>A key press: down on the next frame, up on the one after.</summary>
		public static void FeedKey(KeyCode key) {
			Next().keyDown = key;
			Next().keyUp = key;
		}

		public static Touch[] touches {
			get {
				Frame f = Current();
				return f == null ? new Touch[0] : (Touch[])f.touches.Clone();
			}
		}

		public static int touchCount {
			get { Frame f = Current(); return f == null ? 0 : f.touches.Length; }
		}

		public static Touch GetTouch(int index) {
			Frame f = Current();
			if (f == null || index < 0 || index >= f.touches.Length) throw new ArgumentException("Index out of bounds.");
			return f.touches[index];
		}

		// Where touch 0 is, or last was.
		public static Vector3 mousePosition {
			get {
				Frame f = Current();
				if (f != null && f.touches.Length > 0) return f.touches[0].position;
				return lastTouchPosition;
			}
		}

		static bool TouchPhaseIs(int button, bool ended, bool began) {
			if (button != 0) return false;
			Frame f = Current();
			if (f == null || f.touches.Length == 0) return false;
			TouchPhase p = f.touches[0].phase;
			bool isEnd = p == TouchPhase.Ended || p == TouchPhase.Canceled;
			if (began) return p == TouchPhase.Began;
			return ended ? isEnd : !isEnd;
		}

		public static bool GetMouseButton(int button) { return TouchPhaseIs(button, false, false); }
		public static bool GetMouseButtonDown(int button) { return TouchPhaseIs(button, false, true); }
		public static bool GetMouseButtonUp(int button) { return TouchPhaseIs(button, true, false); }

		public static bool GetKeyDown(KeyCode key) {
			Frame f = Current();
			return f != null && key != KeyCode.None && f.keyDown == key;
		}

		public static bool GetKeyUp(KeyCode key) {
			Frame f = Current();
			return f != null && key != KeyCode.None && f.keyUp == key;
		}

		// Held on the frame it went down; released on the frame it comes up.
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
	}
}
