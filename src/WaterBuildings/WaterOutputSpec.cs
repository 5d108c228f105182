/*
 * A component spec that holds one set of integer water coordinates.
 */
using System;
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.WaterBuildings
{
  [Serializable]
  public record WaterOutputSpec : ComponentSpec
  {
    public Vector3Int WaterCoordinates { get; init; }
  }
}
