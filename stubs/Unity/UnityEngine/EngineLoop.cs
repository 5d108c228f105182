// Host side of the engine stand-in: plays one frame of the player loop, as the engine does each
// frame: Update, then LateUpdate, on every enabled MonoBehaviour of an active game object.
using System.Linq;

namespace UnityEngine
{
  public static class EngineLoop
  {
    public static int FrameCount { get; private set; }

    public static void RunFrame()
    {
      MonoBehaviour[] behaviours = GameObject.AllInScene.SelectMany(obj => obj.GetComponents<MonoBehaviour>()).ToArray();
      foreach (string message in new[] { "Update", "LateUpdate" })
      {
        foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour && behaviour.isActiveAndEnabled))
          behaviour.CallMessage(message);
      }
      FrameCount++;
    }
  }
}
