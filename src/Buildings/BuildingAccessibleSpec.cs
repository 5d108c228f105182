/*
 * A component spec that holds one local access position as a Vector3.
 */
using System;
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.Buildings
{
  [Serializable]
  public record BuildingAccessibleSpec : ComponentSpec
  {
    public Vector3 LocalAccess { get; init; }
  }
}
