// Stand-in for the Unity engine (not Unity's code): Vector2, Vector3, Quaternion, Matrix4x4, Rect,
// Mathf and Random, with the maths that the scripts compute with.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 one { get { return new Vector2(1, 1); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public static Vector2 Scale(Vector2 a, Vector2 b) { return a * b; }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	}

	public struct Quaternion {
		internal System.Numerics.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = System.Numerics.Quaternion.Identity }; } }

		// Euler angles in degrees, turned about z, then x, then y, as Unity does.
		public Vector3 eulerAngles {
			// Only a setter here; Unity's eulerAngles can also be read.
			set { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(value.y * Mathf.Deg2Rad, value.x * Mathf.Deg2Rad, value.z * Mathf.Deg2Rad); }
		}
	}

	public struct Matrix4x4 {
		// System.Numerics multiplies row vectors, so its matrix is the transpose of Unity's.
		System.Numerics.Matrix4x4 m;

		public float this[int row, int column] { get { return m[column, row]; } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			return new Matrix4x4 { m = System.Numerics.Matrix4x4.CreateScale(s.x, s.y, s.z) * System.Numerics.Matrix4x4.CreateFromQuaternion(q.q) * System.Numerics.Matrix4x4.CreateTranslation(pos.x, pos.y, pos.z) };
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 size { get { return new Vector2(width, height); } }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)Math.PI / 180;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		/// <summary>
		/// Math.Clamp throws when min exceeds max, unlike Unity's Mathf.Clamp, which returns a
		/// bound without throwing.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		// Gradient noise on a unit grid: one of eight gradients a corner, blended with a smooth
		// fade; the result lies in [0,1].
		public static float PerlinNoise(float x, float y) {
			int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
			float fx = x - xi, fy = y - yi;
			float u = fx * fx * fx * (fx * (fx * 6 - 15) + 10), v = fy * fy * fy * (fy * (fy * 6 - 15) + 10);
			float abajo = Lerp(Gradiente(xi, yi, fx, fy), Gradiente(xi + 1, yi, fx - 1, fy), u);
			float arriba = Lerp(Gradiente(xi, yi + 1, fx, fy - 1), Gradiente(xi + 1, yi + 1, fx - 1, fy - 1), u);
			return Clamp01(.5f + Lerp(abajo, arriba, v) / 1.42f);
		}

		static float Gradiente(int xi, int yi, float dx, float dy) {
			uint h = unchecked((uint)(xi * 374761393 + yi * 668265263));
			h = unchecked((h ^ (h >> 13)) * 1274126177);
			double angulo = (h >> 29) * Math.PI / 4;
			return (float)(Math.Cos(angulo) * dx + Math.Sin(angulo) * dy);
		}
	}

	public static class Random {
		static readonly System.Random azar = new System.Random();

		/// <summary>
		/// NextDouble never returns 1, so value and Range never reach their maximum, unlike Unity,
		/// where both ends are inclusive.
		/// </summary>
		public static float value { get { return (float)azar.NextDouble(); } }
		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + value * (maxInclusive - minInclusive); }
	}
}
