/*
 * A component spec for position, rotation and scale. Scale defaults to one, so a missing key
 * leaves it at (1, 1, 1).
 */
using System;
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.UnityEngineSpecs
{
  [Serializable]
  public record TransformSpec : ComponentSpec
  {
    public Vector3 Position { get; init; }

    public Vector3 Rotation { get; init; }

    public Vector3 Scale { get; init; } = Vector3.one;
  }
}
