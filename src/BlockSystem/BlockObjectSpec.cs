using System;
using System.Collections.Immutable;
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.BlockSystem
{
  /// <summary>
  /// Blocks hold one block per cell, x varying fastest, then y, then z.
  /// </summary>
  [Serializable]
  public record BlockObjectSpec : ComponentSpec
  {
    public Vector3Int Size { get; init; }

    public int BaseZ { get; init; }

    public ImmutableArray<BlockSpec> Blocks { get; init; } = ImmutableArray<BlockSpec>.Empty;

    public EntranceBlockSpec Entrance { get; init; } = new();
  }
}
