// Stand-in for the engine's UnityEngine.GameObject: a named object in the scene holding its
// transform and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public sealed class GameObject : Object
  {
    private static readonly List<GameObject> SceneObjects = new();
    private readonly List<Component> _components = new();
    private bool _activeSelf = true;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name)
    {
      this.name = name;
      transform = new Transform();
      Attach(transform);
      SceneObjects.Add(this);
    }

    public GameObject(string name, params Type[] components) : this(name)
    {
      foreach (Type type in components)
        AddComponent(type);
    }

    public Transform transform { get; }

    public GameObject gameObject => this;

    public bool activeSelf => _activeSelf;

    public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>Host side: every game object alive in the scene, in creation order.</summary>
    public static IEnumerable<GameObject> AllInScene => SceneObjects.Where(obj => obj).ToList();

    /// <summary>
    /// Only sets the flag here; Unity also sends OnEnable or OnDisable to the object's behaviours.
    /// </summary>
    public void SetActive(bool value) => _activeSelf = value;

    public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

    public Component AddComponent(Type componentType) => Attach((Component) Activator.CreateInstance(componentType, true));

    /// <summary>
    /// Host side: attaches a component that was made outside the engine (by the DI container), as
    /// the engine does for the components it creates itself.
    /// </summary>
    public T Attach<T>(T component) where T : Component
    {
      component.gameObject = this;
      _components.Add(component);
      // Calls Awake even on an inactive object and never sends OnEnable; Unity defers Awake until
      // the object is active, then sends OnEnable.
      if (component is MonoBehaviour behaviour)
        behaviour.RunAwake();
      return component;
    }

    public T GetComponent<T>() => _components.Where(component => component).OfType<T>().FirstOrDefault();

    public Component GetComponent(Type type) => _components.FirstOrDefault(component => component && type.IsInstanceOfType(component));

    public T[] GetComponents<T>() => _components.Where(component => component).OfType<T>().ToArray();

    /// <summary>
    /// Includes inactive children; Unity's overload without arguments leaves inactive objects out.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => GetComponents<T>().Concat(transform.Children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

    internal void TakeComponentsOf(GameObject other)
    {
      foreach (Component component in _components.Where(component => component is not Transform).ToList())
      {
        _components.Remove(component);
        Destroy(component);
      }
      foreach (Component component in other._components.Where(component => component is not Transform).ToList())
      {
        other._components.Remove(component);
        component.gameObject = this;
        _components.Add(component);
      }
    }

    internal void LeaveScene() => SceneObjects.Remove(this);

    private protected override void OnDestroyed()
    {
      foreach (Component component in _components.ToList())
        Destroy(component);
      foreach (Transform child in transform.Children.ToList())
        Destroy(child.gameObject);
      transform.SetParent(null, false);
      SceneObjects.Remove(this);
    }
  }
}
