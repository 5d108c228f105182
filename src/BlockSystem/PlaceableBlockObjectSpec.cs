/*
 * A component spec with one pivot setting, a flag and a float coordinate, starting as a new
 * instance rather than null.
 */
using System;
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.BlockSystem
{
  [Serializable]
  public record PlaceableBlockObjectSpec : ComponentSpec
  {
    public CustomPivotSpec CustomPivot { get; init; } = new();
  }

  [Serializable]
  public record CustomPivotSpec
  {
    public bool HasCustomPivot { get; init; }

    public Vector3 Coordinates { get; init; }
  }
}
