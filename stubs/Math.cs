// Plain stand-in for Unity's math types (UnityEngine.Vector2, Vector3, Quaternion, Color, Mathf,
// Random): the members the game calls, computed as in Unity.
using System;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
    public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : new Vector2(0, 0); } }
    public void Scale(Vector2 s) { x *= s.x; y *= s.y; }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 down { get { return new Vector3(0, -1, 0); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
    public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
    public static Vector3 Reflect(Vector3 direction, Vector3 normal) { return direction - normal * (2f * Dot(direction, normal)); }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
  }

  public struct Quaternion
  {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    // Unity's order: z first, then x, then y.
    public static Quaternion Euler(float x, float y, float z)
    {
      return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
    }
    public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

    static Quaternion Axis(float ax, float ay, float az, float degrees)
    {
      double h = degrees * Math.PI / 360.0;
      float s = (float)Math.Sin(h);
      return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
    }

    public static Quaternion Inverse(Quaternion q)
    {
      float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
      return n > 0 ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : identity;
    }

    /// <summary>
    /// Unlike Unity's Quaternion.Slerp, which clamps t to 0..1, this stub does not clamp t, so
    /// values outside that range extrapolate.
    /// </summary>
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
      float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
      if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
      double wa = 1 - t, wb = t;
      if (dot < 0.9995f)
      {
        double th = Math.Acos(dot), s = Math.Sin(th);
        wa = Math.Sin((1 - t) * th) / s;
        wb = Math.Sin(t * th) / s;
      }
      return new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
      Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
      return new Vector3(r.x, r.y, r.z);
    }
  }

  public struct Color
  {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white { get { return new Color(1, 1, 1, 1); } }
    public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
    public static Color green { get { return new Color(0, 1, 0, 1); } }
  }

  public static class Mathf
  {
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
  }

  public static class Random
  {
    static System.Random s_Random = new System.Random();
    /// <summary>
    /// After a seed, this stub gives System.Random's sequence, so the numbers differ from those
    /// Unity's generator gives for the same seed.
    /// </summary>
    public static void InitState(int seed) { s_Random = new System.Random(seed); }
    public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
    /// <summary>
    /// This stub's result is always below max when min is less than max, whereas Unity's float
    /// Range can also return max itself.
    /// </summary>
    public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
  }
}
