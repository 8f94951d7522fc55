// Stand-in for Unity 4: the value types and math helpers that the game's code calls.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		/// <summary>
		/// The comparison is exact here, for Vector3 too, whereas Unity's == counts vectors within
		/// a tiny distance of each other as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		/// <summary>
		/// Two decimals here, where Unity prints one.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
	}

	public struct Matrix4x4
	{
		// m[row, column] stored row by row
		private float[] values;

		private float this[int row, int column]
		{
			// A matrix whose array was never set reads as the identity, so new Matrix4x4() is the
			// identity here, while in Unity it is all zeros.
			get { return values == null ? (row == column ? 1f : 0f) : values[row * 4 + column]; }
			set { if (values == null) { values = new float[16]; values[0] = values[5] = values[10] = values[15] = 1f; } values[row * 4 + column] = value; }
		}

		public static Matrix4x4 identity { get { return new Matrix4x4(); } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = new Matrix4x4();
			m.SetTRS(pos, q, s);
			return m;
		}

		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float[] r = {
				1 - 2 * (q.y * q.y + q.z * q.z), 2 * (q.x * q.y - q.z * q.w), 2 * (q.x * q.z + q.y * q.w),
				2 * (q.x * q.y + q.z * q.w), 1 - 2 * (q.x * q.x + q.z * q.z), 2 * (q.y * q.z - q.x * q.w),
				2 * (q.x * q.z - q.y * q.w), 2 * (q.y * q.z + q.x * q.w), 1 - 2 * (q.x * q.x + q.y * q.y) };
			float[] scale = { s.x, s.y, s.z };
			float[] t = { pos.x, pos.y, pos.z };
			values = new float[16];
			for (int row = 0; row < 3; row++)
			{
				for (int column = 0; column < 3; column++)
				{
					values[row * 4 + column] = r[row * 3 + column] * scale[column];
				}
				values[row * 4 + 3] = t[row];
			}
			values[15] = 1f;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int column = 0; column < 4; column++)
				{
					float sum = 0f;
					for (int k = 0; k < 4; k++)
					{
						sum += a[row, k] * b[k, column];
					}
					m[row, column] = sum;
				}
			}
			return m;
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			float w = this[3, 0] * p.x + this[3, 1] * p.y + this[3, 2] * p.z + this[3, 3];
			return new Vector3(
				(this[0, 0] * p.x + this[0, 1] * p.y + this[0, 2] * p.z + this[0, 3]) / w,
				(this[1, 0] * p.x + this[1, 1] * p.y + this[1, 2] * p.z + this[1, 3]) / w,
				(this[2, 0] * p.x + this[2, 1] * p.y + this[2, 2] * p.z + this[2, 3]) / w);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p)
		{
			return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		}

		/// <summary>
		/// Prints as x,y WxH rounded to whole numbers, whereas Unity prints (x:…, y:…, width:…,
		/// height:…).
		/// </summary>
		public override string ToString() { return string.Format("{0:0},{1:0} {2:0}x{3:0}", x, y, width, height); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Exp(float f) { return (float)Math.Exp(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp01(float f) { return f < 0f ? 0f : (f > 1f ? 1f : f); }

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so each run gives the same numbers, whereas Unity seeds anew for every
		/// run.
		/// </summary>
		internal static System.Random generator = new System.Random(0);

		public static float value { get { return (float)generator.NextDouble(); } }
		/// <summary>
		/// Never reaches max here, while Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}
}
