// Stand-in for the editor's application services: EditorApplication (update, delayCall, menu items,
// start-up methods), the MenuItem and InitializeOnLoadMethod attributes, EditorPrefs (in memory),
// Selection, EditorUtility, TypeCache and ObjectNames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Object = UnityEngine.Object;

namespace UnityEditor
{
  public static class EditorApplication
  {
    public delegate void CallbackFunction();

    public static CallbackFunction update;

    public static CallbackFunction delayCall;

    // No play mode runs in this editor.
    public static bool isPlayingOrWillChangePlaymode => false;

    /// <summary>
    /// Only methods marked with [MenuItem] are found here, so a built-in editor menu path gives
    /// false, unlike Unity, which also runs its own menu items by path.
    /// </summary>
    public static bool ExecuteMenuItem(string menuItemPath)
    {
      MethodInfo method = TypeCache.GetMethodsWithAttribute<MenuItem>()
        .FirstOrDefault(m => m.GetCustomAttributes<MenuItem>().Any(item => item.menuItem == menuItemPath && !item.validate));
      method?.Invoke(null, null);
      return method != null;
    }

    /// <summary>Host side: runs every [InitializeOnLoadMethod], as the editor does once the scripts are loaded.</summary>
    public static void RunInitializeOnLoadMethods()
    {
      foreach (MethodInfo method in TypeCache.GetMethodsWithAttribute<InitializeOnLoadMethodAttribute>())
        method.Invoke(null, null);
    }

    /// <summary>
    /// Host side: one editor tick: the pending delayCall callbacks (once), then update, then the
    /// inspector follows the selection and rebuilds an editor whose asset was reimported, then the
    /// scene views asked to repaint draw.
    /// </summary>
    public static void Tick()
    {
      CallbackFunction delayed = delayCall;
      delayCall = null;
      delayed?.Invoke();
      update?.Invoke();
      Editor.Sync();
      SceneView.DrawRequested();
    }
  }

  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
  public sealed class MenuItem : Attribute
  {
    /// <summary>
    /// The priority is ignored in this stub, while Unity uses it to order items in the menu.
    /// </summary>
    public MenuItem(string itemName, bool isValidateFunction = false, int priority = 1000)
    {
      menuItem = itemName;
      validate = isValidateFunction;
    }

    public string menuItem { get; }

    public bool validate { get; }
  }

  [AttributeUsage(AttributeTargets.Method)]
  public sealed class InitializeOnLoadMethodAttribute : Attribute
  {
  }

  public static class EditorPrefs
  {
    /// <summary>
    /// Preferences live only in this dictionary for the life of the process, unlike Unity, which
    /// keeps EditorPrefs across editor sessions.
    /// </summary>
    private static readonly Dictionary<string, object> Values = new();

    public static bool GetBool(string key, bool defaultValue = false) => Values.TryGetValue(key, out object value) && value is bool b ? b : defaultValue;

    public static void SetBool(string key, bool value) => Values[key] = value;

    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;

    public static void SetInt(string key, int value) => Values[key] = value;

    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;

    public static void SetString(string key, string value) => Values[key] = value;

    public static void DeleteAll() => Values.Clear();
  }

  public static class Selection
  {
    public static Object activeObject { get; set; }
  }

  public static class EditorUtility
  {
    /// <summary>
    /// Marks are never cleared in this stub, whereas in Unity saving the object clears its dirty
    /// state.
    /// </summary>
    private static readonly HashSet<Object> Dirty = new();

    public static void SetDirty(Object target) => Dirty.Add(target);

    public static bool IsDirty(Object target) => Dirty.Contains(target);
  }

  public static class TypeCache
  {
    private static Type[] _types = Array.Empty<Type>();
    private static int _assemblyCount;

    public static IList<Type> GetTypesDerivedFrom<T>() => Types.Where(type => type != typeof(T) && typeof(T).IsAssignableFrom(type)).ToList();

    public static IList<Type> GetTypesWithAttribute<T>() where T : Attribute => Types.Where(type => type.IsDefined(typeof(T), false)).ToList();

    public static IList<MethodInfo> GetMethodsWithAttribute<T>() where T : Attribute => Types
      .SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
      .Where(method => method.IsDefined(typeof(T), false)).ToList();

    // The types of the engine and of every loaded assembly built against it.
    private static Type[] Types
    {
      get
      {
        if (_assemblyCount == 0)
        {
          foreach (AssemblyName reference in Assembly.GetEntryAssembly()?.GetReferencedAssemblies() ?? Array.Empty<AssemblyName>())
            Assembly.Load(reference);
        }
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        if (assemblies.Length != _assemblyCount)
        {
          _assemblyCount = assemblies.Length;
          Assembly engine = typeof(Object).Assembly;
          _types = assemblies.Where(assembly => assembly == engine || assembly.GetReferencedAssemblies().Any(name => name.Name == engine.GetName().Name))
            .SelectMany(assembly =>
            {
              try
              {
                return assembly.GetTypes();
              }
              catch (ReflectionTypeLoadException e)
              {
                return e.Types.Where(type => type != null).ToArray();
              }
            }).ToArray();
        }
        return _types;
      }
    }
  }

  public static class ObjectNames
  {
    public static string NicifyVariableName(string name)
    {
      if (string.IsNullOrEmpty(name))
        return name;
      if (name.StartsWith("m_"))
        name = name[2..];
      else if (name.StartsWith("_"))
        name = name[1..];
      else if (name.Length > 1 && name[0] == 'k' && char.IsUpper(name[1]))
        name = name[1..];
      StringBuilder result = new();
      for (int i = 0; i < name.Length; i++)
      {
        char c = name[i];
        bool newWord = i > 0 && (char.IsUpper(c) && (!char.IsUpper(name[i - 1]) || i + 1 < name.Length && char.IsLower(name[i + 1]))
                                 || char.IsDigit(c) && !char.IsDigit(name[i - 1]));
        if (newWord && name[i - 1] != ' ')
          result.Append(' ');
        result.Append(i == 0 ? char.ToUpperInvariant(c) : c);
      }
      return result.ToString();
    }
  }
}
