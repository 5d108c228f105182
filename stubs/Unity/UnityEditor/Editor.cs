// Stand-in for the editor's Editor and [CustomEditor]: an inspector editor made for its target
// (OnEnable, CreateInspectorGUI, OnDisable), and the inspector that shows the selected object's
// editor in a panel and rebuilds it when its asset is reimported.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace UnityEditor
{
  [AttributeUsage(AttributeTargets.Class)]
  public class CustomEditor : Attribute
  {
    public CustomEditor(Type inspectedType, bool editorForChildClasses = false)
    {
      InspectedType = inspectedType;
      EditorForChildClasses = editorForChildClasses;
    }

    internal Type InspectedType { get; }

    internal bool EditorForChildClasses { get; }
  }

  public class Editor : ScriptableObject
  {
    private static readonly Panel InspectorPanel = new();
    private static bool _stale;

    public Object target { get; private set; }

    /// <summary>Host side: the editor the inspector shows, for Selection.activeObject.</summary>
    public static Editor Inspected { get; private set; }

    /// <summary>Host side: the inspector's root element, holding the shown editor's GUI.</summary>
    public static VisualElement InspectorRoot => InspectorPanel.visualTree;

    public virtual VisualElement CreateInspectorGUI() => null;

    public static Editor CreateEditor(Object targetObject)
    {
      Type type = TypeCache.GetTypesWithAttribute<CustomEditor>()
        .Where(editorType => typeof(Editor).IsAssignableFrom(editorType))
        .Select(editorType => (Type: editorType, For: editorType.GetCustomAttribute<CustomEditor>()))
        .Where(editor => editor.For.InspectedType == targetObject.GetType() || editor.For.EditorForChildClasses && editor.For.InspectedType.IsInstanceOfType(targetObject))
        .OrderBy(editor => editor.For.InspectedType == targetObject.GetType() ? 0 : 1)
        .Select(editor => editor.Type).FirstOrDefault() ?? typeof(Editor);
      Editor created = (Editor) Activator.CreateInstance(type, true);
      created.name = string.Empty;
      created.target = targetObject;
      created.SendMessage("OnEnable");
      return created;
    }

    /// <summary>
    /// Host side: shows an object in the inspector, as selecting it does: the editor shown before is
    /// closed (its GUI leaves the panel, then OnDisable), the object's editor is made (OnEnable) and
    /// the GUI from its CreateInspectorGUI is put in the inspector's panel.
    /// </summary>
    public static Editor Inspect(Object targetObject)
    {
      Selection.activeObject = targetObject;
      InspectorRoot.Clear();
      if (Inspected)
      {
        Inspected.SendMessage("OnDisable");
        DestroyImmediate(Inspected);
      }
      Inspected = targetObject ? CreateEditor(targetObject) : null;
      VisualElement gui = Inspected ? Inspected.CreateInspectorGUI() : null;
      if (gui != null)
        InspectorRoot.Add(gui);
      _stale = false;
      return Inspected;
    }

    internal static void Reimported(Object asset)
    {
      if (Inspected && Inspected.target == asset)
        _stale = true;
    }

    internal static void Sync()
    {
      if (_stale || Selection.activeObject != (Inspected ? Inspected.target : null))
        Inspect(Selection.activeObject);
    }
  }
}
