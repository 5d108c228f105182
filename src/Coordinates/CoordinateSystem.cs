using UnityEngine;

namespace Timberborn.Coordinates
{
  /// <summary>
  /// Grid x, y, z is world x, z, y; a centred position is the middle of the cell's floor.
  /// </summary>
  public static class CoordinateSystem
  {
    public static Vector3 GridToWorld(Vector3 gridCoordinates) => new(gridCoordinates.x, gridCoordinates.z, gridCoordinates.y);

    public static Vector3 GridToWorldCentered(Vector3Int gridCoordinates) => GridToWorld(gridCoordinates) + new Vector3(0.5f, 0, 0.5f);

    public static Vector3 WorldToGrid(Vector3 worldCoordinates) => new(worldCoordinates.x, worldCoordinates.z, worldCoordinates.y);
  }
}
