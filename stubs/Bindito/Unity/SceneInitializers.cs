// Stand-in for the DI library's engine side: scene initializers that the host runs when a context's
// scene starts.
using UnityEngine;

namespace Bindito.Unity
{
  public interface ISceneInitializer
  {
    void Initialize();
  }

  /// <summary>Creates a game object holding a <typeparamref name="T"/> when the scene starts.</summary>
  public class InstantiatingSceneInitializer<T> : ISceneInitializer where T : MonoBehaviour
  {
    public void Initialize() => new GameObject(typeof(T).Name).AddComponent<T>();
  }
}
