/*
 * Base for collider editors. BuildPreview records the preview object, and DrawHandles draws a
 * position handle plus a bounds handle in that object's local space. When either handle changes,
 * it calls the subclass's UpdateValuesFromHandle, which rebuilds the spec from the new center and
 * the handle's shape.
 */
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEditor.IMGUI.Controls;
using UnityEngine;
using UnityEngine.Rendering;

namespace Timberborn.UnityEngineSpecs.Editor {
  internal abstract class ColliderSpecBlueprintElement<T> : ObjectBlueprintElement<T> {
    private GameObject _owner;

    public override void BuildPreview(GameObject parentObject) {
      _owner = parentObject;
      base.BuildPreview(parentObject);
    }

    protected void DrawHandles(Vector3 center, PrimitiveBoundsHandle handle, PrimitiveBoundsHandle shadowHandle) {
      if (BlueprintPreviewToggles.Get("Colliders")) {
        var oldMatrix = Handles.matrix;
        // Handles now work in the owner's local coordinates, so BuildPreview must run before any
        // draw.
        Handles.matrix = _owner.transform.localToWorldMatrix;

        var position = Handles.PositionHandle(center, Quaternion.identity);

        var oldZTest = Handles.zTest;
        // The dark shadow copy draws only where scene geometry hides it, so the hidden part stays
        // visible.
        Handles.zTest = CompareFunction.GreaterEqual;
        Handles.color = new Color(0.2f, 0.3f, 0.2f);
        shadowHandle.DrawHandle();

        Handles.zTest = CompareFunction.Less;
        Handles.color = new Color(0.5f, 0.8f, 0.5f);
        EditorGUI.BeginChangeCheck();
        handle.DrawHandle();
        Handles.zTest = oldZTest;
        // A moved position handle alone also triggers an update, and its position becomes the new
        // center.
        if (EditorGUI.EndChangeCheck() || position != center) {
          UpdateValuesFromHandle(position);
        }

        Handles.matrix = oldMatrix;
      }
    }

    protected abstract void UpdateValuesFromHandle(Vector3 center);
  }
}
