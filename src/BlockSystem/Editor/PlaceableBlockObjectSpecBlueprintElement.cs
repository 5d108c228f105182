/*
 * When the spec has a custom pivot and the "Custom Pivot" toggle is on, draws a small cyan cube
 * labelled "CustomPivot" at the pivot, then the base preview.
 */
using Timberborn.BlueprintSystem.Editor;
using Timberborn.Coordinates;
using UnityEditor;
using UnityEngine;

namespace Timberborn.BlockSystem.Editor
{
  [CustomBlueprintEditor(typeof(PlaceableBlockObjectSpec))]
  internal class PlaceableBlockObjectSpecBlueprintElement : ObjectBlueprintElement<PlaceableBlockObjectSpec>
  {
    public override void DrawPreview()
    {
      CustomPivotSpec customPivot = Value.CustomPivot;
      if (customPivot.HasCustomPivot && BlueprintPreviewToggles.Get("Custom Pivot"))
      {
        // Uses the raw grid coordinates with uncentered GridToWorld and no BaseZ offset, unlike
        // the entrance marker.
        Vector3 position = CoordinateSystem.GridToWorld(customPivot.Coordinates);
        Handles.color = Color.cyan;
        Handles.CubeHandleCap(0, position, Quaternion.identity, 0.1f, EventType.Repaint);
        Handles.Label(position, "CustomPivot");
      }
      base.DrawPreview();
    }
  }
}
