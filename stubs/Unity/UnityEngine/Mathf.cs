// Stand-in for the engine's UnityEngine.Mathf: the float helpers the project calls.
using System;

namespace UnityEngine
{
  public static class Mathf
  {
    public const float Deg2Rad = MathF.PI / 180f;
    public const float Rad2Deg = 180f / MathF.PI;

    public static int FloorToInt(float f) => (int) MathF.Floor(f);

    /// <summary>
    /// With min above max this returns max for values below min, where Unity's Clamp returns min.
    /// </summary>
    public static float Clamp(float value, float min, float max) => MathF.Min(MathF.Max(value, min), max);

    public static float Abs(float f) => MathF.Abs(f);

    public static float Atan(float f) => MathF.Atan(f);

    public static float Sqrt(float f) => MathF.Sqrt(f);

    public static float Max(float a, float b) => MathF.Max(a, b);

    public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0, length);
  }
}
