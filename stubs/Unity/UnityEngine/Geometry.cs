// Stand-in for the engine's Rect, Bounds and Matrix4x4 (affine transforms only).

namespace UnityEngine
{
  public struct Rect
  {
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }

    public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
    {
    }

    public static Rect zero => new(0, 0, 0, 0);

    public Vector2 position => new(x, y);

    public override string ToString() => $"(x:{x}, y:{y}, width:{width}, height:{height})";
  }

  public struct Bounds
  {
    public Bounds(Vector3 center, Vector3 size)
    {
      this.center = center;
      this.size = size;
    }

    public Vector3 center { get; set; }

    public Vector3 size { get; set; }

    public Vector3 extents => size * 0.5f;

    public override string ToString() => $"Center: {center}, Extents: {extents}";
  }

  /// <summary>
  /// Keeps only three scaled axes and a translation, so only affine transforms can be held; Unity's
  /// Matrix4x4 stores all sixteen entries.
  /// </summary>
  public struct Matrix4x4
  {
    private Vector3 _x;
    private Vector3 _y;
    private Vector3 _z;
    private Vector3 _t;

    public static Matrix4x4 identity => new() { _x = Vector3.right, _y = Vector3.up, _z = Vector3.forward };

    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new() { _x = q * Vector3.right * s.x, _y = q * Vector3.up * s.y, _z = q * Vector3.forward * s.z, _t = pos };

    public Vector3 MultiplyPoint3x4(Vector3 point) => MultiplyVector(point) + _t;

    public Vector3 MultiplyVector(Vector3 vector) => _x * vector.x + _y * vector.y + _z * vector.z;
  }
}
