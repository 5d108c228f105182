/*
 * Draws a yellow sphere and label at a building's local access point in the blueprint editor
 * preview, when the "Local Access" toggle is on.
 */
using Timberborn.BlueprintSystem.Editor;
using Timberborn.BlockSystem;
using UnityEditor;
using UnityEngine;

namespace Timberborn.Buildings.Editor
{
  [CustomBlueprintEditor(typeof (BuildingAccessibleSpec))]
  internal class BuildingAccessibleSpecBlueprintElement : ObjectBlueprintElement<BuildingAccessibleSpec>
  {
    public override void DrawPreview()
    {
      if (BlueprintPreviewToggles.Get("Local Access"))
      {
        BlockObjectSpec spec = this.Value.GetSpec<BlockObjectSpec>();
        if (spec != null)
        {
          // BaseZ is subtracted from the y component, so LocalAccess (1, 2, 0) with BaseZ 1 is
          // drawn at (1, 1, 0).
          Vector3 position = this.Value.LocalAccess - new Vector3(0.0f, spec.BaseZ, 0.0f);
          Handles.color = Color.yellow;
          Handles.SphereHandleCap(0, position, Quaternion.identity, 0.1f, EventType.Repaint);
          Handles.Label(position, "LocalAccess");
        }
      }
      // The base preview is drawn whether or not the marker was drawn.
      base.DrawPreview();
    }
  }
}
