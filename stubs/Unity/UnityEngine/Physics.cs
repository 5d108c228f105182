// Stand-in for the engine's UnityEngine.Physics: SyncTransforms only counts its calls, as no
// physics scene runs here.
namespace UnityEngine
{
  public static class Physics
  {
    /// <summary>Host side: how often the transforms were synced into physics.</summary>
    public static int SyncTransformsCount { get; private set; }

    public static void SyncTransforms() => SyncTransformsCount++;
  }
}
