/*
 * Adds a toggleable red sphere at the cable anchor point to the editor preview of zipline tower
 * blueprints, then draws the usual preview.
 */
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEngine;

namespace Timberborn.ZiplineSystem.Editor;

[CustomBlueprintEditor(typeof(ZiplineTowerSpec))]
internal class ZiplineTowerSpecBlueprintElement : ObjectBlueprintElement<ZiplineTowerSpec>
{
    public override void DrawPreview()
    {
        // The marker appears only while this toggle is on; the base preview below runs either way.
        if (BlueprintPreviewToggles.Get("Cable Anchor Point"))
        {
            Handles.color = Color.red;
            Handles.SphereHandleCap(0, Value.CableAnchorPoint, Quaternion.identity, 0.1f, EventType.Repaint);
        }
        base.DrawPreview();
    }
}
