/*
 * Shows a CapsuleColliderSpec as a capsule in the scene preview. DrawPreview copies center,
 * radius, height and axis into both handles before each draw. The base class calls
 * UpdateValuesFromHandle when a handle is dragged.
 */
using System;
using Timberborn.BlueprintSystem.Editor;
using Timberborn.Coordinates;
using UnityEditor;
using UnityEditor.IMGUI.Controls;
using UnityEngine;

namespace Timberborn.UnityEngineSpecs.Editor {
  [CustomBlueprintEditor(typeof(CapsuleColliderSpec))]
  internal class CapsuleColliderSpecBlueprintElement : ColliderSpecBlueprintElement<CapsuleColliderSpec> {
    private readonly CapsuleBoundsHandle _handle = new CapsuleBoundsHandle();
    private readonly CapsuleBoundsHandle _shadowHandle = new CapsuleBoundsHandle();

    public override void DrawPreview() {
      _handle.center = _shadowHandle.center = Value.Center;
      _handle.radius = _shadowHandle.radius = Value.Radius;
      _handle.height = _shadowHandle.height = Value.Height;
      _handle.heightAxis = _shadowHandle.heightAxis = GetHeightAxis(Value.Axis);
      DrawHandles(Value.Center, _handle, _shadowHandle);
      // Runs the base preview after the handles are drawn.
      base.DrawPreview();
    }

    protected override void UpdateValuesFromHandle(Vector3 newCenter) {
      // The with expression keeps Axis and any other members unchanged, since the handle cannot
      // edit them.
      SetValue(Value with {
        Center = newCenter,
        Radius = _handle.radius,
        Height = _handle.height,
      });
    }

    /// <summary>
    /// Any Axis value other than X, Y or Z throws, which stops the preview draw.
    /// </summary>
    private static CapsuleBoundsHandle.HeightAxis GetHeightAxis(Axis axis) {
      return axis switch {
        Axis.X => CapsuleBoundsHandle.HeightAxis.X,
        Axis.Y => CapsuleBoundsHandle.HeightAxis.Y,
        Axis.Z => CapsuleBoundsHandle.HeightAxis.Z,
        _ => throw new ArgumentOutOfRangeException(),
      };
    }
  }
}
