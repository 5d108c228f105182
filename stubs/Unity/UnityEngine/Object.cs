// Stand-in for the engine's UnityEngine.Object: a named object that tests false once it is destroyed
// or missing, as the engine's own objects do.
using System;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    private static int _nextInstanceId = 1;
    private readonly int _instanceId = _nextInstanceId++;
    private bool _destroyed;

    public string name { get; set; }

    public HideFlags hideFlags { get; set; }

    public static void Destroy(Object obj)
    {
      if ((object) obj != null)
      {
        obj._destroyed = true;
        obj.OnDestroyed();
      }
    }

    public static void DestroyImmediate(Object obj) => Destroy(obj);

    public static implicit operator bool(Object obj) => !IsNull(obj);

    public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override bool Equals(object other) => other is Object obj ? this == obj : other == null && IsNull(this);

    public override int GetHashCode() => _instanceId;

    public override string ToString() => name ?? GetType().Name;

    private protected virtual void OnDestroyed()
    {
    }

    /// <summary>Host side: calls an engine message (Awake, OnValidate, LateUpdate, …) when the object has it.</summary>
    internal void CallMessage(string message)
    {
      MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
      method?.Invoke(this, null);
    }

    private static bool IsNull(Object obj) => (object) obj == null || obj._destroyed;
  }
}
