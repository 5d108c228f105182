/*
 * A component spec that bounds random height and width scale factors and has a proportion flag.
 * Each bound defaults to 1, and BasicDeserializer keeps that value when the key is missing.
 */
using System;
using Timberborn.BlueprintSystem;

namespace Timberborn.NaturalResourcesModelSystem
{
  [Serializable]
  public record NaturalResourceModelRandomizerSpec : ComponentSpec
  {
    public bool ConstrainProportion { get; init; }

    public float MinHeightScaleFactor { get; init; } = 1;

    public float MaxHeightScaleFactor { get; init; } = 1;

    public float MinWidthScaleFactor { get; init; } = 1;

    public float MaxWidthScaleFactor { get; init; } = 1;
  }
}
