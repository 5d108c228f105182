/*
 * Draws an editor preview that shows a cyan cutting circle of the spec's radius, centred over the
 * blueprint's block footprint. It draws only when the preview toggle is on and a block object spec
 * exists, then runs the base preview.
 */
using Timberborn.BlockSystem;
using Timberborn.BlueprintSystem;
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEngine;

namespace Timberborn.Forestry.Editor
{
    [CustomBlueprintEditor(typeof(TreeCuttingRadiusSpec))]
    internal class TreeCuttingRadiusSpecBlueprintElement : ObjectBlueprintElement<TreeCuttingRadiusSpec>
    {
        public override void DrawPreview()
        {
            if (BlueprintPreviewToggles.Get("Tree Cutting Radius"))
            {
                BlockObjectSpec spec = Value.GetSpec<BlockObjectSpec>();
                if (spec != null)
                {
                    var size = spec.Size;
                    // Footprint centre: a 3x2 block gives (1.5, 0, 1).
                    Vector3 offset = new Vector3(size.x, 0, size.y) * 0.5f;
                    Vector3 pos = new Vector3(offset.x, offset.y + 0.35f, offset.z);
                    Handles.color = Color.cyan;
                    // Rotating 90° about X lays the circle flat on the ground plane.
                    Handles.CircleHandleCap(0, pos, Quaternion.Euler(90, 0, 0), Value.Radius, EventType.Repaint);
                    Handles.Label(pos, "Cutting circle");
                }
            }
            // Runs whether or not the circle was drawn.
            base.DrawPreview();
        }
    }
}
