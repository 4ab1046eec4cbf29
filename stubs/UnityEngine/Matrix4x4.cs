// Stand-in for the game engine's Matrix4x4 (see DESIGN.md).
namespace UnityEngine {
	public struct Matrix4x4 {
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		// Translation * rotation * scale.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			float x = q.x, y = q.y, z = q.z, w = q.w;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = (1f - 2f * (y * y + z * z)) * s.x; m.m01 = 2f * (x * y - z * w) * s.y; m.m02 = 2f * (x * z + y * w) * s.z; m.m03 = pos.x;
			m.m10 = 2f * (x * y + z * w) * s.x; m.m11 = (1f - 2f * (x * x + z * z)) * s.y; m.m12 = 2f * (y * z - x * w) * s.z; m.m13 = pos.y;
			m.m20 = 2f * (x * z - y * w) * s.x; m.m21 = 2f * (y * z + x * w) * s.y; m.m22 = (1f - 2f * (x * x + y * y)) * s.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		float[] ToArray() {
			return new float[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
		}

		static Matrix4x4 FromArray(float[] a) {
			Matrix4x4 m = new Matrix4x4();
			m.m00 = a[0]; m.m01 = a[1]; m.m02 = a[2]; m.m03 = a[3];
			m.m10 = a[4]; m.m11 = a[5]; m.m12 = a[6]; m.m13 = a[7];
			m.m20 = a[8]; m.m21 = a[9]; m.m22 = a[10]; m.m23 = a[11];
			m.m30 = a[12]; m.m31 = a[13]; m.m32 = a[14]; m.m33 = a[15];
			return m;
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs) {
			float[] a = lhs.ToArray(), b = rhs.ToArray(), r = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r[i * 4 + j] = a[i * 4] * b[j] + a[i * 4 + 1] * b[4 + j] + a[i * 4 + 2] * b[8 + j] + a[i * 4 + 3] * b[12 + j];
			return FromArray(r);
		}

		// Gauss-Jordan with partial pivoting; a singular matrix gives the zero matrix, as the engine does.
		public Matrix4x4 inverse {
			get {
				double[,] a = new double[4, 8];
				float[] s = ToArray();
				for (int i = 0; i < 4; i++) {
					for (int j = 0; j < 4; j++) a[i, j] = s[i * 4 + j];
					a[i, 4 + i] = 1.0;
				}
				for (int c = 0; c < 4; c++) {
					int p = c;
					for (int r = c + 1; r < 4; r++) if (System.Math.Abs(a[r, c]) > System.Math.Abs(a[p, c])) p = r;
					if (System.Math.Abs(a[p, c]) < 1e-12) return new Matrix4x4();
					for (int j = 0; j < 8; j++) { double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
					double d = a[c, c];
					for (int j = 0; j < 8; j++) a[c, j] /= d;
					for (int r = 0; r < 4; r++) {
						if (r == c) continue;
						double f = a[r, c];
						if (f == 0.0) continue;
						for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j];
					}
				}
				float[] o = new float[16];
				for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) o[i * 4 + j] = (float)a[i, 4 + j];
				return FromArray(o);
			}
		}

		public Vector3 MultiplyPoint3x4(Vector3 p) {
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}
}
