// Stand-in for the engine's UnityEngine.Rendering.CompareFunction: the depth tests handles draw with.
namespace UnityEngine.Rendering
{
  public enum CompareFunction
  {
    Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always
  }
}
