// Stand-in for the Unity engine: the maths types the game's scripts use, computed as Unity does.
namespace UnityEngine
{
  public record struct Vector2(float x, float y)
  {
    public static Vector2 up => new(0, 1);
    public Vector2 normalized
    {
      get { float length = MathF.Sqrt(x * x + y * y); return length > 0 ? this * (1 / length) : this; }
    }
    public override string ToString() => $"({x}, {y})";

    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
    // Per component, as Unity's Vector2 * Vector2.
    public static Vector2 operator *(Vector2 a, Vector2 b) => new(a.x * b.x, a.y * b.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
  }

  public record struct Vector3(float x, float y, float z)
  {
    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 left => new(-1, 0, 0);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 forward => new(0, 0, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

    /// <summary>
    /// A critically damped spring over one frame, which closes most of the gap in about smoothTime.
    /// </summary>
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
    {
      // Unity's SmoothDamp uses a polynomial approximation of this exponential, guards against
      // overshooting the target and takes a maximum speed. This stub uses the exact exponential
      // with neither, so its values differ slightly from Unity's.
      float omega = 2 / smoothTime, dt = Time.deltaTime, decay = MathF.Exp(-omega * dt);
      Vector3 gap = current - target, pull = (currentVelocity + gap * omega) * dt;
      currentVelocity = (currentVelocity - pull * omega) * decay;
      return target + (gap + pull) * decay;
    }
  }

  public record struct Quaternion(float x, float y, float z, float w)
  {
    public static Quaternion identity => new(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
      float half = angle * MathF.PI / 360, scale = MathF.Sin(half) / MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
      return new(axis.x * scale, axis.y * scale, axis.z * scale, MathF.Cos(half));
    }
  }

  public static class Mathf
  {
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Abs(float f) => MathF.Abs(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    /// <summary>
    /// Unity's Mathf.Min returns 0 for an empty array, but this stub's Enumerable.Min throws
    /// instead.
    /// </summary>
    public static int Min(params int[] values) => values.Min();
  }

  public record struct Color(float r, float g, float b, float a)
  {
    public static Color white => new(1, 1, 1, 1);
    public static Color red => new(1, 0, 0, 1);
  }

  public record struct LayerMask(int value)
  {
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new(value);
  }
}
