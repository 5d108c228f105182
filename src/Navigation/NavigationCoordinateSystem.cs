using Timberborn.Coordinates;
using UnityEngine;

namespace Timberborn.Navigation
{
  public static class NavigationCoordinateSystem
  {
    /// <summary>
    /// The grid cell holding a world position: grid x, y, z is world x, z, y, floored.
    /// </summary>
    public static Vector3Int WorldToGridInt(Vector3 worldCoordinates)
    {
      return Vector3Int.FloorToInt(CoordinateSystem.WorldToGrid(worldCoordinates));
    }
  }
}
