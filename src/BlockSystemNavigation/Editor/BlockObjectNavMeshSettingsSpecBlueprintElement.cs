/*
 * Draws scene-view previews of a block object's nav mesh settings while the "NavMesh Edges"
 * preview toggle is on. Added edges are drawn as colored arrows per edge group, unblocked
 * coordinates as violet spheres, and blocked edges as orange arrows. Grid coordinates are turned
 * into cell-centered world positions first, and each helper sets Handles.color before drawing its
 * repaint-only handle caps.
 */
using Timberborn.BlueprintSystem.Editor;
using Timberborn.Coordinates;
using UnityEditor;
using UnityEngine;

namespace Timberborn.BlockSystemNavigation.Editor
{
  [CustomBlueprintEditor(typeof(BlockObjectNavMeshSettingsSpec))]
  internal class BlockObjectNavMeshSettingsSpecBlueprintElement : ObjectBlueprintElement<BlockObjectNavMeshSettingsSpec>
  {
    /// <summary>
    /// Colors for the first four edge groups, chosen by index. Later groups get a random color.
    /// </summary>
    private static readonly Color[] GroupColors = new Color[]
    {
      Color.red,
      Color.green,
      Color.cyan,
      Color.yellow
    };

    public override void DrawPreview()
    {
      if (BlueprintPreviewToggles.Get("NavMesh Edges"))
      {
        for (int i = 0; i < base.Value.EdgeGroups.Length; i++)
        {
          BlockObjectNavMeshEdgeGroupSpec edgeGroup = base.Value.EdgeGroups[i];
          // Example: the group at index 5 is past the table, so Random.ColorHSV is called again on
          // each preview draw, and its color can change between repaints.
          Color color = i < GroupColors.Length ? GroupColors[i] : Random.ColorHSV();
          foreach (BlockObjectNavMeshEdgeSpec edge in edgeGroup.AddedEdges)
            DrawEdge(edge, color);
        }
        foreach (BlockObjectNavMeshUnblockedCoordinatesSpec unblockedCoordinate in base.Value.UnblockedCoordinates)
          DrawUnblockedCoordinates(unblockedCoordinate.Coordinates);
        foreach (BlockObjectNavMeshBlockedEdgeSpec blockedEdge in base.Value.BlockedEdges)
          DrawBlockedEdge(blockedEdge);
      }
      base.DrawPreview();
    }

    private static void DrawEdge(BlockObjectNavMeshEdgeSpec edge, Color color)
    {
      Handles.color = color;
      Vector3 startCoordinates = CoordinateSystem.GridToWorldCentered(edge.Start);
      Vector3 endCoordinates = CoordinateSystem.GridToWorldCentered(edge.End);
      DrawEdgeArrow(startCoordinates, endCoordinates);
      // One-way edges get only the start-to-end arrow. Two-way edges also get the reverse arrow.
      if (!edge.IsTwoWay)
        return;
      DrawEdgeArrow(endCoordinates, startCoordinates);
    }

    private static void DrawEdgeArrow(Vector3 startCoordinates, Vector3 endCoordinates)
    {
      Vector3 direction = endCoordinates - startCoordinates;
      Quaternion rotation = Quaternion.LookRotation(direction.normalized, Vector3.up);
      // The arrow stops 0.125 units before the end point. For example, cells one unit apart give
      // an arrow of length 0.875.
      Handles.ArrowHandleCap(0, startCoordinates, rotation, direction.magnitude - 0.125f, EventType.Repaint);
    }

    private static void DrawUnblockedCoordinates(Vector3Int coordinates)
    {
      Vector3 position = CoordinateSystem.GridToWorldCentered(coordinates) + 0.5f * Vector3.up;
      Handles.color = Color.darkViolet;
      Handles.SphereHandleCap(0, position, Quaternion.identity, 0.2f, EventType.Repaint);
    }

    private static void DrawBlockedEdge(BlockObjectNavMeshBlockedEdgeSpec edge)
    {
      Handles.color = Color.darkOrange;
      Vector3 startCoordinates = CoordinateSystem.GridToWorldCentered(edge.Start);
      Vector3 endCoordinates = CoordinateSystem.GridToWorldCentered(edge.End);
      DrawEdgeArrow(startCoordinates, endCoordinates);
    }
  }
}
