// Stand-in for the engine's UnityEngine.SceneManagement: scenes holding their root objects, and
// moving an object into a scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
  public struct Scene
  {
    private readonly List<GameObject> _roots;

    internal Scene(string name)
    {
      this.name = name;
      _roots = new List<GameObject>();
    }

    public string name { get; }

    public bool IsValid() => _roots != null;

    public GameObject[] GetRootGameObjects() => _roots?.Where(obj => obj && obj.transform.parent == null).ToArray() ?? new GameObject[0];

    internal void Add(GameObject obj) => _roots.Add(obj);

    internal bool Remove(GameObject obj) => _roots != null && _roots.Remove(obj);
  }

  public static class SceneManager
  {
    private static readonly List<Scene> Scenes = new();

    /// <summary>
    /// Moves a child object too and checks no argument; Unity refuses a child, a null object or an
    /// invalid scene.
    /// </summary>
    public static void MoveGameObjectToScene(GameObject go, Scene scene)
    {
      foreach (Scene other in Scenes)
        other.Remove(go);
      scene.Add(go);
    }

    internal static Scene Create(string name)
    {
      Scene scene = new(name);
      Scenes.Add(scene);
      return scene;
    }

    internal static void Close(Scene scene)
    {
      Scenes.Remove(scene);
      foreach (GameObject root in scene.GetRootGameObjects())
        Object.DestroyImmediate(root);
    }
  }
}
