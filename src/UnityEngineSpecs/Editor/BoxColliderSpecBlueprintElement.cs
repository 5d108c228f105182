/*
 * Shows a BoxColliderSpec as a box in the scene preview. DrawPreview copies the spec's center and
 * size into both handles before each draw, and the base class calls UpdateValuesFromHandle when
 * they are dragged.
 */
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEditor.IMGUI.Controls;
using UnityEngine;

namespace Timberborn.UnityEngineSpecs.Editor {
  [CustomBlueprintEditor(typeof(BoxColliderSpec))]
  internal class BoxColliderSpecBlueprintElement : ColliderSpecBlueprintElement<BoxColliderSpec> {
    private readonly BoxBoundsHandle _handle = new BoxBoundsHandle();
    private readonly BoxBoundsHandle _shadowHandle = new BoxBoundsHandle();

    public override void DrawPreview() {
      _handle.center = _shadowHandle.center = Value.Center;
      _handle.size = _shadowHandle.size = Value.Size;
      DrawHandles(Value.Center, _handle, _shadowHandle);
    }

    protected override void UpdateValuesFromHandle(Vector3 newCenter) {
      // The new size is read from _handle, which holds the dragged size after DrawHandle.
      SetValue(new BoxColliderSpec {
        Center = newCenter,
        Size = _handle.size,
      });
    }
  }
}
