// Stand-in for the engine's UnityEngine.Transform: position, rotation and scale of a game object,
// local to its parent.
using System.Collections.Generic;

namespace UnityEngine
{
  public class Transform : Component
  {
    private readonly List<Transform> _children = new();
    private Transform _parent;

    public Vector3 localPosition { get; set; }

    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 localScale { get; set; } = Vector3.one;

    public Transform parent
    {
      get => _parent;
      set => SetParent(value);
    }

    public int childCount => _children.Count;

    internal IReadOnlyList<Transform> Children => _children;

    public Vector3 position
    {
      get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
      set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
      get => _parent == null ? localRotation : _parent.rotation * localRotation;
      set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }

    public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

    public Vector3 eulerAngles
    {
      get => rotation.eulerAngles;
      set => rotation = Quaternion.Euler(value);
    }

    public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

    public Transform GetChild(int index) => _children[index];

    public void SetParent(Transform newParent) => SetParent(newParent, true);

    public void SetParent(Transform newParent, bool worldPositionStays)
    {
      Vector3 worldPosition = position;
      Quaternion worldRotation = rotation;
      _parent?._children.Remove(this);
      _parent = newParent;
      _parent?._children.Add(this);
      // Restores world position and rotation but leaves localScale as it was; Unity also changes
      // localScale so the world scale stays.
      if (worldPositionStays)
      {
        position = worldPosition;
        rotation = worldRotation;
      }
    }

    public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

    public Vector3 InverseTransformPoint(Vector3 point)
    {
      Vector3 local = Quaternion.Inverse(rotation) * (point - position);
      Vector3 scale = lossyScale;
      return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
    }

  }
}
