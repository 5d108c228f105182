// Stand-in for the engine's UnityEngine.Component, Behaviour and MonoBehaviour: parts of a game
// object; the host calls a MonoBehaviour's Awake when it is added and its Update and LateUpdate once
// a frame (see EngineLoop).
namespace UnityEngine
{
  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public new string name
    {
      get => gameObject.name;
      set => gameObject.name = value;
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
  }

  public class Behaviour : Component
  {
    public bool enabled { get; set; } = true;

    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
  }

  public class MonoBehaviour : Behaviour
  {
    internal void RunAwake() => CallMessage("Awake");
  }
}
