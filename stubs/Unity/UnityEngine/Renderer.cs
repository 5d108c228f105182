// Stand-in for the engine's Renderer and MeshRenderer: a component whose world bounds follow its
// local bounds through the object's transform.
namespace UnityEngine
{
  public class Renderer : Component
  {
    public Bounds localBounds { get; set; }

    public Bounds bounds
    {
      get
      {
        Matrix4x4 matrix = transform.localToWorldMatrix;
        Vector3 min = new(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = -min;
        for (int i = 0; i < 8; i++)
        {
          Vector3 e = localBounds.extents;
          Vector3 corner = matrix.MultiplyPoint3x4(localBounds.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
          min = Vector3.Min(min, corner);
          max = Vector3.Max(max, corner);
        }
        return new Bounds((min + max) * 0.5f, max - min);
      }
    }
  }

  public class MeshRenderer : Renderer
  {
  }
}
