/*
 * Component specs for box, capsule and sphere colliders. Each has a centre, plus the size, radius,
 * height or axis its shape needs.
 */
using System;
using Timberborn.BlueprintSystem;
using Timberborn.Coordinates;
using UnityEngine;

namespace Timberborn.UnityEngineSpecs
{
  [Serializable]
  public record BoxColliderSpec : ComponentSpec
  {
    public Vector3 Center { get; init; }

    public Vector3 Size { get; init; }
  }

  [Serializable]
  public record CapsuleColliderSpec : ComponentSpec
  {
    public Vector3 Center { get; init; }

    public float Radius { get; init; }

    public float Height { get; init; }

    public Axis Axis { get; init; }
  }

  [Serializable]
  public record SphereColliderSpec : ComponentSpec
  {
    public Vector3 Center { get; init; }

    public float Radius { get; init; }
  }
}
