// Stand-in for the editor's Handles and the bounds handles of UnityEditor.IMGUI.Controls: nothing is
// rendered; each draw call is recorded (shape, world position, rotation, size, colour, label) for
// the host to print or check, and the host can drag the next handle as a user would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace UnityEditor
{
  /// <summary>Host side: one recorded draw call; Size holds a cap's or disc's float size in every component.</summary>
  public sealed record HandleDraw(string Shape, Vector3 Position, Quaternion Rotation, Vector3 Size, Color Color, string Label);

  public static class Handles
  {
    private static readonly List<HandleDraw> Drawn = new();
    private static Vector3? _draggedPosition;
    private static (Vector3 Position, Quaternion Rotation, Vector3 Scale)? _draggedTransform;
    private static (Vector3 Center, Vector3 Size)? _draggedBounds;

    public static Color color { get; set; } = Color.white;

    public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

    public static CompareFunction zTest { get; set; } = CompareFunction.Always;

    /// <summary>Host side: what was drawn since the scene view's last repaint began.</summary>
    public static IReadOnlyList<HandleDraw> Records => Drawn;

    /// <summary>Host side: the user drags the next position handle to this position (in the handle's space).</summary>
    public static void DragPosition(Vector3 position) => _draggedPosition = position;

    /// <summary>Host side: the user drags the next transform handle to these values.</summary>
    public static void DragTransform(Vector3 position, Quaternion rotation, Vector3 scale) => _draggedTransform = (position, rotation, scale);

    /// <summary>Host side: the user drags the next bounds handle drawn in sight (not depth test GreaterEqual) to this centre and size.</summary>
    public static void DragBounds(Vector3 center, Vector3 size) => _draggedBounds = (center, size);

    public static void CircleHandleCap(int controlID, Vector3 position, Quaternion rotation, float size, EventType eventType) => Cap("Circle", position, rotation, size, eventType);

    public static void SphereHandleCap(int controlID, Vector3 position, Quaternion rotation, float size, EventType eventType) => Cap("Sphere", position, rotation, size, eventType);

    public static void CubeHandleCap(int controlID, Vector3 position, Quaternion rotation, float size, EventType eventType) => Cap("Cube", position, rotation, size, eventType);

    public static void ArrowHandleCap(int controlID, Vector3 position, Quaternion rotation, float size, EventType eventType) => Cap("Arrow", position, rotation, size, eventType);

    public static void Label(Vector3 position, string text) => Record("Label", position, Quaternion.identity, Vector3.zero, text);

    public static void DrawWireCube(Vector3 center, Vector3 size) => Record("WireCube", center, Quaternion.identity, size);

    public static void DrawWireDisc(Vector3 center, Vector3 normal, float radius) => Record("WireDisc", center, Quaternion.LookRotation(normal), Vector3.one * radius);

    public static Vector3 PositionHandle(Vector3 position, Quaternion rotation)
    {
      if (_draggedPosition is { } dragged)
      {
        _draggedPosition = null;
        position = dragged;
        EditorGUI.Changed = true;
      }
      Record("PositionHandle", position, rotation, Vector3.one);
      return position;
    }

    public static void TransformHandle(ref Vector3 position, ref Quaternion rotation, ref Vector3 scale)
    {
      if (_draggedTransform is { } dragged)
      {
        _draggedTransform = null;
        (position, rotation, scale) = dragged;
        EditorGUI.Changed = true;
      }
      Record("TransformHandle", position, rotation, scale);
    }

    internal static void DrawBounds(IMGUI.Controls.PrimitiveBoundsHandle handle)
    {
      if (_draggedBounds is { } dragged && zTest != CompareFunction.GreaterEqual)
      {
        _draggedBounds = null;
        handle.center = dragged.Center;
        handle.size = dragged.Size;
        EditorGUI.Changed = true;
      }
      Record(handle.GetType().Name.Replace("Handle", ""), handle.center, Quaternion.identity, handle.size);
    }

    internal static void Reset()
    {
      Drawn.Clear();
      color = Color.white;
      matrix = Matrix4x4.identity;
      zTest = CompareFunction.Always;
    }

    private static void Cap(string shape, Vector3 position, Quaternion rotation, float size, EventType eventType)
    {
      if (eventType == EventType.Repaint)
        Record(shape, position, rotation, Vector3.one * size);
    }

    private static void Record(string shape, Vector3 position, Quaternion rotation, Vector3 size, string label = null)
    {
      Drawn.Add(new HandleDraw(shape, matrix.MultiplyPoint3x4(position), rotation, size, color, label));
    }
  }
}

namespace UnityEditor.IMGUI.Controls
{
  public abstract class PrimitiveBoundsHandle
  {
    public Vector3 center { get; set; }

    public virtual Vector3 size { get; set; }

    public void DrawHandle() => Handles.DrawBounds(this);
  }

  public class BoxBoundsHandle : PrimitiveBoundsHandle
  {
  }

  public class SphereBoundsHandle : PrimitiveBoundsHandle
  {
    public float radius { get; set; }

    public override Vector3 size
    {
      get => Vector3.one * (radius * 2);
      set => radius = Mathf.Max(Mathf.Max(value.x, value.y), value.z) * 0.5f;
    }
  }

  public class CapsuleBoundsHandle : PrimitiveBoundsHandle
  {
    public enum HeightAxis
    {
      X, Y, Z
    }

    public float radius { get; set; }

    public float height { get; set; }

    public HeightAxis heightAxis { get; set; } = HeightAxis.Y;

    public override Vector3 size
    {
      get => new(heightAxis == HeightAxis.X ? height : radius * 2, heightAxis == HeightAxis.Y ? height : radius * 2, heightAxis == HeightAxis.Z ? height : radius * 2);
      set
      {
        height = heightAxis switch { HeightAxis.X => value.x, HeightAxis.Y => value.y, _ => value.z };
        radius = heightAxis switch { HeightAxis.X => Mathf.Max(value.y, value.z), HeightAxis.Y => Mathf.Max(value.x, value.z), _ => Mathf.Max(value.x, value.y) } * 0.5f;
      }
    }
  }
}
