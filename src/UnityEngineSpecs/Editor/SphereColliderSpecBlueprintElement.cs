/*
 * Shows a SphereColliderSpec as a sphere in the scene preview. DrawPreview copies the spec's
 * center and radius into both handles before each draw. The base class calls
 * UpdateValuesFromHandle when they are dragged, and the spec is rebuilt from the new center and
 * radius.
 */
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEditor.IMGUI.Controls;
using UnityEngine;

namespace Timberborn.UnityEngineSpecs.Editor {
  [CustomBlueprintEditor(typeof(SphereColliderSpec))]
  internal class SphereColliderSpecBlueprintElement : ColliderSpecBlueprintElement<SphereColliderSpec> {
    private readonly SphereBoundsHandle _handle = new SphereBoundsHandle();
    private readonly SphereBoundsHandle _shadowHandle = new SphereBoundsHandle();

    public override void DrawPreview() {
      _handle.center = _shadowHandle.center = Value.Center;
      _handle.radius = _shadowHandle.radius = Value.Radius;
      DrawHandles(Value.Center, _handle, _shadowHandle);
      base.DrawPreview();
    }

    protected override void UpdateValuesFromHandle(Vector3 newCenter) {
      // The radius is read from _handle after the drag.
      SetValue(new SphereColliderSpec {
        Center = newCenter,
        Radius = _handle.radius,
      });
    }
  }
}
