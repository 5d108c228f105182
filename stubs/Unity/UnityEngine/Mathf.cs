// Stand-in for the engine's UnityEngine.Mathf: the float helpers the project calls.
using System;

namespace UnityEngine
{
  public static class Mathf
  {
    public const float Deg2Rad = MathF.PI / 180f;
    public const float Rad2Deg = 180f / MathF.PI;
    public const float PI = MathF.PI;
    public const float Epsilon = float.Epsilon;

    public static int FloorToInt(float f) => (int) MathF.Floor(f);

    public static int CeilToInt(float f) => (int) MathF.Ceiling(f);

    public static int RoundToInt(float f) => (int) MathF.Round(f, MidpointRounding.ToEven);

    public static float Clamp(float value, float min, float max) => MathF.Min(MathF.Max(value, min), max);

    public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);

    public static float Abs(float f) => MathF.Abs(f);

    public static float Atan(float f) => MathF.Atan(f);

    public static float Sqrt(float f) => MathF.Sqrt(f);

    public static float Max(float a, float b) => MathF.Max(a, b);

    public static float Min(float a, float b) => MathF.Min(a, b);

    public static int Max(int a, int b) => Math.Max(a, b);

    public static int Min(int a, int b) => Math.Min(a, b);

    public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0, length);

    public static bool Approximately(float a, float b) => MathF.Abs(b - a) < MathF.Max(1e-6f * MathF.Max(MathF.Abs(a), MathF.Abs(b)), 1e-5f);
  }
}
