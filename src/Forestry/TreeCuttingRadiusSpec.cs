/*
 * A component spec that holds one float radius for tree cutting.
 */
using System;
using Timberborn.BlueprintSystem;

namespace Timberborn.Forestry
{
  [Serializable]
  public record TreeCuttingRadiusSpec : ComponentSpec
  {
    public float Radius { get; init; }
  }
}
