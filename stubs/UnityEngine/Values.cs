// A plain stand-in for the Unity engine, written for this game: the value types the scripts use.
// Rotations are kept as one yaw angle, since the scripts only turn things about the vertical axis.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		// Turns a vector about the vertical axis, clockwise seen from above as in Unity.
		internal static Vector3 Turn(float yaw, Vector3 v)
		{
			double r = yaw * Math.PI / 180.0;
			double c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(-v.x * s + v.z * c));
		}

		public override string ToString()
		{
			return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	public struct Quaternion
	{
		/// <summary>
		/// A default Quaternion here is a zero turn. Unity's default struct is all zeros, not the
		/// identity.
		/// </summary>
		internal float yaw;

		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion q = new Quaternion();
			// The x and z angles are dropped; Unity's Quaternion.Euler keeps all three.
			q.yaw = y;
			return q;
		}

		public Vector3 eulerAngles { get { return new Vector3(0, Mathf.Repeat360(yaw), 0); } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Max(0f, Math.Min(1f, t));
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		internal static float Repeat360(float angle)
		{
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}
	}
}
