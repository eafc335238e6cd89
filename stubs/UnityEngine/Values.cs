// Stands in for the engine's value types: vectors, rotations, matrices, colours, rects, rays,
// bounds, Mathf, Random and the small enums. Left-handed: +x right, +y up, +z forward.
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 right => new Vector2(1, 0);
	public float magnitude => MathF.Sqrt(x * x + y * y);
	public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
	public static float Angle(Vector2 a, Vector2 b) => Vector3.Angle(a, b);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	public override string ToString() => "(" + Vector3.F(x) + ", " + Vector3.F(y) + ")";
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 left => new Vector3(-1, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 back => new Vector3(0, 0, -1);
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public void Normalize() { this = normalized; }
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	// Unsigned angle in degrees; 0 when either vector is zero.
	public static float Angle(Vector3 a, Vector3 b) {
		float m = a.magnitude * b.magnitude;
		return m < 1e-10f ? 0 : MathF.Acos(Math.Clamp(Dot(a, b) / m, -1f, 1f)) * Mathf.Rad2Deg;
	}
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	internal static string F(float v) => v.ToString("F1", CultureInfo.InvariantCulture);
	public override string ToString() => "(" + F(x) + ", " + F(y) + ", " + F(z) + ")";
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	static Quaternion Axis(float deg, float ax, float ay, float az) {
		float h = deg * Mathf.Deg2Rad / 2, s = MathF.Sin(h);
		return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(h));
	}
	// Degrees; applied about z, then x, then y.
	public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
	public Vector3 eulerAngles { get {
		Vector3 c0 = this * Vector3.right, c1 = this * Vector3.up, c2 = this * Vector3.forward;
		float cx = MathF.Sqrt(c2.x * c2.x + c2.z * c2.z), ex = MathF.Atan2(-c2.y, cx), ey, ez;
		if (cx > 1e-4f) { ey = MathF.Atan2(c2.x, c2.z); ez = MathF.Atan2(c0.y, c1.y); }
		else { ey = MathF.Atan2(-c0.z, c0.x); ez = 0; }
		return new Vector3(Deg(ex), Deg(ey), Deg(ez));
	} }
	static float Deg(float r) { float d = r * Mathf.Rad2Deg % 360f; if (d <= 0) d += 360f; return d >= 359.9999f ? 0 : d; }
	// Rotation whose forward is the given direction and whose up leans toward up.
	public static Quaternion LookRotation(Vector3 forward) {
		Vector3 f = forward.normalized;
		// A zero forward gives identity with no message here; Unity also returns identity but logs
		// that the viewing vector is zero.
		if (f.magnitude == 0) return identity;
		Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
		if (r.magnitude == 0) r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.up, f).normalized;
		Vector3 u = Vector3.Cross(f, r);
		// Quaternion from the basis columns r, u, f.
		float t = r.x + u.y + f.z;
		Quaternion q;
		if (t > 0) { float s = MathF.Sqrt(t + 1) * 2; q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
		else if (r.x > u.y && r.x > f.z) { float s = MathF.Sqrt(1 + r.x - u.y - f.z) * 2; q = new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
		else if (u.y > f.z) { float s = MathF.Sqrt(1 + u.y - r.x - f.z) * 2; q = new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
		else { float s = MathF.Sqrt(1 + f.z - r.x - u.y) * 2; q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s); }
		return q;
	}
	public static Quaternion Inverse(Quaternion q) {
		float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
		return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		// v + 2w(q×v) + 2q×(q×v)
		Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}
}

[InlineArray(16)]
struct Floats16 { float e; }

// 4x4 matrix, row-major, acting on column vectors.
public struct Matrix4x4 {
	Floats16 m;
	float this[int r, int c] { get => m[r * 4 + c]; set => m[r * 4 + c] = value; }
	public static Matrix4x4 identity { get { Matrix4x4 a = new Matrix4x4(); for (int i = 0; i < 4; i++) a[i, i] = 1; return a; } }
	// Translation × rotation × scale.
	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
		Matrix4x4 a = identity;
		Vector3[] c = { q * Vector3.right * s.x, q * Vector3.up * s.y, q * Vector3.forward * s.z, pos };
		for (int j = 0; j < 4; j++) { a[0, j] = c[j].x; a[1, j] = c[j].y; a[2, j] = c[j].z; }
		return a;
	}
	public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
		Matrix4x4 p = new Matrix4x4();
		for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) for (int k = 0; k < 4; k++) p[i, j] += a[i, k] * b[k, j];
		return p;
	}
	public Vector3 MultiplyPoint3x4(Vector3 v) => new Vector3(
		this[0, 0] * v.x + this[0, 1] * v.y + this[0, 2] * v.z + this[0, 3],
		this[1, 0] * v.x + this[1, 1] * v.y + this[1, 2] * v.z + this[1, 3],
		this[2, 0] * v.x + this[2, 1] * v.y + this[2, 2] * v.z + this[2, 3]);
}

public static class Mathf {
	public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
	public static float Abs(float v) => MathF.Abs(v);
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static float Clamp01(float v) => Clamp(v, 0, 1);
	public static int FloorToInt(float v) => (int)MathF.Floor(v);
	public static int Max(int a, int b) => Math.Max(a, b);
	public static float Max(float a, float b) => MathF.Max(a, b);
	public static int Min(int a, int b) => Math.Min(a, b);
	public static float Min(float a, float b) => MathF.Min(a, b);
	public static float Pow(float f, float p) => MathF.Pow(f, p);
	public static float Sign(float v) => v >= 0 ? 1 : -1;
}

public static class Random {
	static readonly System.Random rng = new System.Random();
	// max excluded (min when the range is empty).
	public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
	// max included.
	public static float Range(float min, float max) => min + (max - min) * (rng.Next(0x1000001) / (float)0x1000000);
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) { }
	public static Color black => new Color(0, 0, 0);
	public static Color white => new Color(1, 1, 1);
	public static Color green => new Color(0, 1, 0);
	public static Color cyan => new Color(0, 1, 1);
	public static Color magenta => new Color(1, 0, 1);
	public static Color yellow => new Color(1, 0.92f, 0.016f);
	public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
	public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
	/// <summary>
	/// Each channel is compared exactly, so colours that differ only by rounding are unequal;
	/// Unity's Color == treats colours within a tiny distance as equal.
	/// </summary>
	public static bool operator ==(Color p, Color q) => p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
	public static bool operator !=(Color p, Color q) => !(p == q);
	public override bool Equals(object o) => o is Color c && c == this;
	public override int GetHashCode() => HashCode.Combine(r, g, b, a);
}

public struct Color32 {
	public byte r, g, b, a;
	public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public static bool operator ==(Rect p, Rect q) => p.x == q.x && p.y == q.y && p.width == q.width && p.height == q.height;
	public static bool operator !=(Rect p, Rect q) => !(p == q);
	public override bool Equals(object o) => o is Rect r && r == this;
	public override int GetHashCode() => HashCode.Combine(x, y, width, height);
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	public Vector3 GetPoint(float d) => origin + direction * d;
}

public struct RaycastHit {
	public Collider collider;
	public Vector3 point;
	public float distance;
}

public struct Bounds {
	public Vector3 center, size;
	public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	public Vector3 extents => size * 0.5f;
	public Vector3 min => center - extents;
	public Vector3 max => center + extents;
	public bool Intersects(Bounds o) => min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
	// distance: where the ray enters the box (negative when the origin is inside).
	public bool IntersectRay(Ray ray, out float distance) {
		float near = float.NegativeInfinity, far = float.PositiveInfinity;
		Vector3 lo = min, hi = max;
		for (int i = 0; i < 3; i++) {
			float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
			float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
			float a = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, b = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
			if (d == 0) { if (o < a || o > b) { distance = 0; return false; } continue; }
			float t1 = (a - o) / d, t2 = (b - o) / d;
			near = MathF.Max(near, MathF.Min(t1, t2)); far = MathF.Min(far, MathF.Max(t1, t2));
		}
		distance = near == float.NegativeInfinity ? 0 : near;
		return near <= far && far >= 0;
	}
}

/// <summary>
/// Only four keys, numbered 0 to 3; Unity's KeyCode has many more keys with other values, such as
/// 27 for Escape, so an int cast to KeyCode maps differently.
/// </summary>
public enum KeyCode { Escape, Space, LeftArrow, RightArrow }
/// <summary>
/// Only two modes; Unity's ForceMode also has Acceleration and VelocityChange.
/// </summary>
public enum ForceMode { Force, Impulse }
/// <summary>
/// Only Self, with value 0; Unity's Space also has World, and its Self has the value 1.
/// </summary>
public enum Space { Self }
public enum TextureFormat { RGB24, PVRTC_RGB2 }
/// <summary>
/// Two languages numbered from 0; Unity's SystemLanguage lists many more, and gives English and
/// French other values.
/// </summary>
public enum SystemLanguage { English, French }

}
