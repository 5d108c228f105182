/*
 * Records that store a Unity AnimationCurve as data. Each keyframe keeps its time, its value and
 * both tangents, and the two methods convert the curve in either direction.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using UnityEngine;

namespace Timberborn.UnityEngineSpecs
{
  [Serializable]
  public record AnimationCurveSpec
  {
    /// <summary>
    /// Keys default to empty, so a spec read without keys converts to a curve with no keyframes.
    /// </summary>
    public ImmutableArray<KeyframeSpec> Keys { get; init; } = ImmutableArray<KeyframeSpec>.Empty;

    public static AnimationCurveSpec FromAnimationCurve(AnimationCurve curve)
    {
      // Only time, value and the two tangents are copied, so other keyframe settings, such as
      // weights, are not kept in the spec.
      return new() { Keys = curve.keys.Select(key => new KeyframeSpec { Time = key.time, Value = key.value, InTangent = key.inTangent, OutTangent = key.outTangent }).ToImmutableArray() };
    }

    public AnimationCurve ToAnimationCurve()
    {
      return new(Keys.Select(key => new Keyframe(key.Time, key.Value, key.InTangent, key.OutTangent)).ToArray());
    }
  }

  [Serializable]
  public record KeyframeSpec
  {
    public float Time { get; init; }

    public float Value { get; init; }

    public float InTangent { get; init; }

    public float OutTangent { get; init; }
  }
}
