/*
 * A component spec that holds the cable anchor point as a Vector3.
 */
using System;
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.ZiplineSystem
{
  [Serializable]
  public record ZiplineTowerSpec : ComponentSpec
  {
    public Vector3 CableAnchorPoint { get; init; }
  }
}
