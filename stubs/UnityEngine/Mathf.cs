// Stand-in for the game engine's Mathf (see DESIGN.md).
using System;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 360f / (PI * 2f);

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }
		// Halves go to the even number.
		public static float Round(float f) { return (float)Math.Round(f); }
		// 1 for zero as well.
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}
}
