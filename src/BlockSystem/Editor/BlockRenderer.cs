using Timberborn.Coordinates;
using UnityEditor;
using UnityEngine;

namespace Timberborn.BlockSystem.Editor
{
  /// <summary>
  /// Draws one block in the preview: its cell as a wire cube (white, green when a block object can
  /// stack on it, yellow while hovered), a magenta box per occupied part, and an arrow down when it
  /// occupies all cells below.
  /// </summary>
  public static class BlockRenderer
  {
    // Each part's box from the cell's floor: its bottom, height and width.
    private static readonly (BlockOccupations Part, float Bottom, float Height, float Width)[] Parts =
    {
      (BlockOccupations.Floor, 0, 0.1f, 1),
      (BlockOccupations.Bottom, 0.1f, 0.3f, 0.9f),
      (BlockOccupations.Middle, 0.4f, 0.3f, 0.9f),
      (BlockOccupations.Top, 0.7f, 0.3f, 0.9f),
      (BlockOccupations.Path, 0, 0.05f, 0.5f)
    };

    public static void RenderBlock(Vector3Int coordinates, BlockOccupations occupations, BlockStackable stackable, bool occupyAllBelow, bool hovered)
    {
      Vector3 floor = CoordinateSystem.GridToWorldCentered(coordinates);
      Handles.color = hovered ? Color.yellow : stackable == BlockStackable.BlockObject ? Color.green : Color.white;
      Handles.DrawWireCube(floor + Vector3.up * 0.5f, Vector3.one);
      Handles.color = Color.magenta;
      foreach (var (part, bottom, height, width) in Parts)
      {
        if (occupations.HasFlag(part))
        {
          Handles.DrawWireCube(floor + Vector3.up * (bottom + height / 2), new Vector3(width, height, width));
        }
      }
      // Corners are four thin pillars at the cell's vertical edges.
      for (int i = 0; occupations.HasFlag(BlockOccupations.Corners) && i < 4; i++)
      {
        Handles.DrawWireCube(floor + new Vector3((i % 2 - 0.5f) * 0.9f, 0.5f, (i / 2 - 0.5f) * 0.9f), new Vector3(0.1f, 1, 0.1f));
      }
      if (occupyAllBelow)
      {
        Handles.ArrowHandleCap(0, floor, Quaternion.LookRotation(Vector3.down), 0.5f, EventType.Repaint);
      }
    }
  }
}
