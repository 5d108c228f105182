// Stand-in for the engine's UnityEngine.ScriptableObject: a data object made by CreateInstance,
// whose Awake and OnEnable run when it is made.
using System;

namespace UnityEngine
{
  public class ScriptableObject : Object
  {
    public static T CreateInstance<T>() where T : ScriptableObject => (T) CreateInstance(typeof(T));

    public static ScriptableObject CreateInstance(Type type)
    {
      ScriptableObject instance = (ScriptableObject) Activator.CreateInstance(type, true);
      instance.name = string.Empty;
      instance.SendMessage("Awake");
      instance.SendMessage("OnEnable");
      return instance;
    }

    /// <summary>Host side: calls an engine message (Awake, OnEnable, OnValidate, …) when the object has it.</summary>
    public void SendMessage(string message) => CallMessage(message);
  }
}
