/*
 * A component spec with integer water input coordinates and a maximum depth.
 */
using System;
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.WaterBuildings
{
  [Serializable]
  public record WaterInputSpec : ComponentSpec
  {
    public Vector3Int WaterInputCoordinates { get; init; }

    public int MaxDepth { get; init; }
  }
}
