// Stand-in for Unity: vectors, rotations and the small maths the game's scripts call. Unity's axes:
// left-handed, y up, z forward, angles in degrees; Euler turns about z, then x, then y.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 Scale (Vector2 a, Vector2 b) {
			return new Vector2 (a.x * b.x, a.y * b.y);
		}

		public static Vector2 operator + (Vector2 a, Vector2 b) {
			return new Vector2 (a.x + b.x, a.y + b.y);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up {
			get { return new Vector3 (0, 1, 0); }
		}

		public static Vector3 right {
			get { return new Vector3 (1, 0, 0); }
		}

		/// <summary>
		/// Vector3.forward, magnitude and normalized are public in Unity; here they are internal,
		/// so the game's scripts cannot use them.
		/// </summary>
		internal static Vector3 forward {
			get { return new Vector3 (0, 0, 1); }
		}

		internal float magnitude {
			get { return MathF.Sqrt (Dot (this, this)); }
		}

		internal Vector3 normalized {
			get { return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3 (); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		internal static float Dot (Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		internal static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString () {
			return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// Unity's Quaternion has public x, y, z and w fields and a public constructor. This stub keeps
	/// y and w internal and the constructor private, so scripts can only read x and z.
	/// </summary>
	public struct Quaternion {
		public float x, z;
		internal float y, w;

		Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion (0, 0, 0, 1); }
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			float half = angle * Mathf.Deg2Rad * 0.5f, s = MathF.Sin (half);
			return new Quaternion (n.x * s, n.y * s, n.z * s, MathF.Cos (half));
		}

		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 euler) {
			return Euler (euler.x, euler.y, euler.z);
		}

		// Turns forward onto the direction, with world up kept up.
		public static Quaternion LookRotation (Vector3 forward) {
			float flat = MathF.Sqrt (forward.x * forward.x + forward.z * forward.z);
			return Euler (MathF.Atan2 (-forward.y, flat) * Mathf.Rad2Deg, MathF.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg, 0);
		}

		// The angles Euler takes, each in 0..360.
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
				float pitch = MathF.Asin (Mathf.Clamp (-f.y, -1, 1));
				if (MathF.Abs (f.y) > 0.9999f)
					return new Vector3 (Degrees (pitch), Degrees (MathF.Atan2 (-r.z, r.x)), 0);
				return new Vector3 (Degrees (pitch), Degrees (MathF.Atan2 (f.x, f.z)), Degrees (MathF.Atan2 (r.y, u.y)));
			}
		}

		static float Degrees (float radians) {
			float d = radians * Mathf.Rad2Deg % 360;
			return d < 0 ? d + 360 : d;
		}

		internal static Quaternion Inverse (Quaternion q) {
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public static class Mathf {
		internal const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Clamp (t, 0, 1);
		}

		public static float Clamp (float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		// Both ends can come out.
		public static float Range (float min, float max) {
			return min + (max - min) * random.Next (0, 1000001) / 1000000f;
		}

		// The top end does not come out.
		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		internal float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Plane {
		/// <summary>
		/// Unity's Plane exposes normal and distance as public properties; here both are private,
		/// leaving only GetSide.
		/// </summary>
		Vector3 normal;
		float distance;

		public Plane (Vector3 inNormal, Vector3 inPoint) {
			normal = inNormal.normalized;
			distance = -Vector3.Dot (normal, inPoint);
		}

		public bool GetSide (Vector3 point) {
			return Vector3.Dot (normal, point) + distance > 0;
		}
	}
}
