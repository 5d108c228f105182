/*
 * Edits a TransformSpec by driving the transform of the preview's parent object. BuildPreview
 * takes that object and applies the spec to it. DrawPreview lets a transform handle move it and
 * writes its local values back. The ValueChanged subscription keeps the transform in step with
 * edits made elsewhere.
 */
using System;
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEngine;

namespace Timberborn.UnityEngineSpecs.Editor {
  [CustomBlueprintEditor(typeof(TransformSpec))]
  public class TransformSpecBlueprintElement : ObjectBlueprintElement<TransformSpec> {
    private Transform _previewTransform;

    public override void BuildPreview(GameObject parentObject) {
      _previewTransform = parentObject.transform;
      UpdatePreview();
    }

    public override void DrawPreview() {
      if (BlueprintPreviewToggles.Get("Transform")) {
        var position = _previewTransform.position;
        var rotation = _previewTransform.rotation;
        var scale = _previewTransform.localScale;
        // The handle works in world space, but the spec is stored and compared in local space.
        Handles.TransformHandle(ref position, ref rotation, ref scale);
        _previewTransform.position = position;
        _previewTransform.rotation = rotation;
        _previewTransform.localScale = scale;
        // SetValue is called only when a local value differs from the spec, so an idle frame does
        // not write a new value.
        if (_previewTransform.localPosition != Value.Position
            || _previewTransform.localRotation.eulerAngles != Value.Rotation
            || _previewTransform.localScale != Value.Scale) {
          SetValue(new TransformSpec {
            Position = _previewTransform.localPosition,
            Rotation = _previewTransform.localRotation.eulerAngles,
            Scale = _previewTransform.localScale,
          });
        }
      }
    }

    protected override void OnInitialize() {
      base.OnInitialize();
      // Edits made elsewhere, such as in fields, then move the preview object too.
      ValueChanged += OnValueChanged;
    }

    private void OnValueChanged(object sender, EventArgs e) {
      UpdatePreview();
    }

    private void UpdatePreview() {
      // The check skips the update until BuildPreview has given a transform, or once the object is
      // destroyed.
      if (_previewTransform) {
        _previewTransform.localPosition = Value.Position;
        _previewTransform.localRotation = Quaternion.Euler(Value.Rotation);
        _previewTransform.localScale = Value.Scale;
      }
    }
  }
}
