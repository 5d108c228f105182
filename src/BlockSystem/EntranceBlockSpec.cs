/*
 * Keeps a flag and a cell coordinate in serialized private fields behind init-only properties, so
 * the engine's serializer and object initializers fill the same storage.
 */
using System;
using UnityEngine;

namespace Timberborn.BlockSystem
{
  [Serializable]
  public record EntranceBlockSpec
  {
    [SerializeField]
    private bool _hasEntrance;
    [SerializeField]
    private Vector3Int _coordinates;

    public bool HasEntrance
    {
      get => _hasEntrance;
      init => _hasEntrance = value;
    }

    public Vector3Int Coordinates
    {
      get => _coordinates;
      init => _coordinates = value;
    }
  }
}
