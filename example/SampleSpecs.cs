// The sample project's own spec, beside the game's: a growth curve, shown by the curve field.
using System;
using Timberborn.BlueprintSystem;
using Timberborn.UnityEngineSpecs;

namespace Example
{
  [Serializable]
  public record GrowthCurveSpec : ComponentSpec
  {
    public AnimationCurveSpec Curve { get; init; } = new();
  }
}
