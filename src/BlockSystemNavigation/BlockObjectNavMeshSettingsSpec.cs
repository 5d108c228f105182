/*
 * Declares a block object's navigation settings as serializable records: groups of added edges,
 * unblocked cells and blocked edges, each held in an immutable array. Every array property starts
 * as Empty, and edges and cells are given as grid coordinates.
 */
using System;
using System.Collections.Immutable;
using Timberborn.BlueprintSystem;
using UnityEngine;

namespace Timberborn.BlockSystemNavigation
{
  [Serializable]
  public record BlockObjectNavMeshSettingsSpec : ComponentSpec
  {
    /// <summary>
    /// Starting from Empty matters: a default ImmutableArray has no backing array, and enumerating
    /// it or reading its Length throws.
    /// </summary>
    public ImmutableArray<BlockObjectNavMeshEdgeGroupSpec> EdgeGroups { get; init; } = ImmutableArray<BlockObjectNavMeshEdgeGroupSpec>.Empty;

    public ImmutableArray<BlockObjectNavMeshUnblockedCoordinatesSpec> UnblockedCoordinates { get; init; } = ImmutableArray<BlockObjectNavMeshUnblockedCoordinatesSpec>.Empty;

    public ImmutableArray<BlockObjectNavMeshBlockedEdgeSpec> BlockedEdges { get; init; } = ImmutableArray<BlockObjectNavMeshBlockedEdgeSpec>.Empty;
  }

  [Serializable]
  public record BlockObjectNavMeshEdgeGroupSpec
  {
    public ImmutableArray<BlockObjectNavMeshEdgeSpec> AddedEdges { get; init; } = ImmutableArray<BlockObjectNavMeshEdgeSpec>.Empty;
  }

  [Serializable]
  public record BlockObjectNavMeshEdgeSpec
  {
    public Vector3Int Start { get; init; }

    public Vector3Int End { get; init; }

    /// <summary>
    /// Each added edge carries its own two-way flag; blocked edges have only their ends.
    /// </summary>
    public bool IsTwoWay { get; init; }
  }

  [Serializable]
  public record BlockObjectNavMeshUnblockedCoordinatesSpec
  {
    public Vector3Int Coordinates { get; init; }
  }

  [Serializable]
  public record BlockObjectNavMeshBlockedEdgeSpec
  {
    public Vector3Int Start { get; init; }

    public Vector3Int End { get; init; }
  }

  /// <summary>
  /// Not a component spec; like the entrance setting, it keeps serialized private fields behind
  /// init-only properties so the engine's serializer and initializers share storage.
  /// </summary>
  [Serializable]
  public record BlockObjectNavMeshGroup
  {
    [SerializeField]
    private string _groupName;
    [SerializeField]
    private bool _useGroup;

    public string GroupName
    {
      get => _groupName;
      init => _groupName = value;
    }

    public bool UseGroup
    {
      get => _useGroup;
      init => _useGroup = value;
    }
  }
}
