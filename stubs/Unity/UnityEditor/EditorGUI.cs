// Stand-in for the editor's immediate-mode GUI used by property drawers and handles: EditorGUI
// (change checks, property fields recorded instead of drawn, property heights), EditorGUIUtility,
// SerializedProperty over a value's serialized fields, PropertyDrawer (with the inspector's binding of
// its element) and [CustomPropertyDrawer].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace UnityEditor
{
  public static class EditorGUI
  {
    private static readonly Stack<bool> ChangeChecks = new();

    /// <summary>Host side: the paths of the properties drawn by PropertyField, in order; the host clears it.</summary>
    public static List<string> DrawnProperties { get; } = new();

    internal static bool Changed { get; set; }

    public static void BeginChangeCheck()
    {
      ChangeChecks.Push(Changed);
      Changed = false;
    }

    public static bool EndChangeCheck()
    {
      bool changed = Changed;
      Changed = (ChangeChecks.Count > 0 && ChangeChecks.Pop()) || changed;
      return changed;
    }

    public static GUIContent BeginProperty(Rect totalPosition, GUIContent label, SerializedProperty property) => label;

    public static void EndProperty()
    {
    }

    public static bool PropertyField(Rect position, SerializedProperty property, GUIContent label, bool includeChildren = false)
    {
      DrawnProperties.Add(property.propertyPath);
      if (!property.isExpanded || !property.Children.Any())
        return false;
      if (!includeChildren)
        return true;
      foreach (SerializedProperty child in property.Children)
        PropertyField(position, child, new GUIContent(ObjectNames.NicifyVariableName(child.name)), true);
      return false;
    }

    public static float GetPropertyHeight(SerializedProperty property, GUIContent label, bool includeChildren)
    {
      int children = includeChildren && property.isExpanded ? property.Children.Count() : 0;
      return EditorGUIUtility.singleLineHeight + children * (EditorGUIUtility.singleLineHeight + EditorGUIUtility.standardVerticalSpacing);
    }
  }

  public static class EditorGUIUtility
  {
    private static readonly Dictionary<string, GUIContent> Icons = new();

    public static float singleLineHeight => 18;

    public static float standardVerticalSpacing => 2;

    /// <summary>Host side: the object last pinged (highlighted in the project window).</summary>
    public static Object PingedObject { get; private set; }

    public static GUIContent IconContent(string name)
    {
      if (!Icons.TryGetValue(name, out GUIContent content))
        Icons[name] = content = new GUIContent { image = new Texture2D { name = name } };
      return content;
    }

    public static void PingObject(Object obj) => PingedObject = obj;
  }

  public class SerializedProperty
  {
    private readonly SerializedProperty _parent;
    private readonly FieldInfo _field;
    private object _value;

    private SerializedProperty(string name, string propertyPath, SerializedProperty parent, FieldInfo field, object value)
    {
      this.name = name;
      this.propertyPath = propertyPath;
      _parent = parent;
      _field = field;
      _value = value;
    }

    public string name { get; }

    public string propertyPath { get; }

    public bool isExpanded { get; set; }

    public object boxedValue
    {
      get => _field == null ? _value : _field.GetValue(_parent.boxedValue);
      set
      {
        if (_field == null)
        {
          _value = value;
          return;
        }
        object owner = _parent.boxedValue;
        _field.SetValue(owner, value);
        _parent.boxedValue = owner;
      }
    }

    public bool boolValue
    {
      get => (bool) boxedValue;
      set => boxedValue = value;
    }

    public Vector3Int vector3IntValue
    {
      get => (Vector3Int) boxedValue;
      set => boxedValue = value;
    }

    // Leaves: primitives, strings, enums and the engine's value types (vectors, colours).
    internal IEnumerable<SerializedProperty> Children
    {
      get
      {
        Type type = boxedValue?.GetType();
        if (type == null || type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Namespace == typeof(Vector3).Namespace)
          return Enumerable.Empty<SerializedProperty>();
        return AssetDatabase.SerializedFields(type).Select(f => FindPropertyRelative(f.Name));
      }
    }

    /// <summary>
    /// Host side: the property of a whole value, as the inspector hands one to a drawer; edits
    /// through it or its relatives change the value (a struct is changed in its box, boxedValue).
    /// </summary>
    public static SerializedProperty Of(object value, string name) => new(name, name, null, null, value);

    public SerializedProperty FindPropertyRelative(string relativePropertyPath)
    {
      FieldInfo field = AssetDatabase.SerializedFields(boxedValue.GetType()).FirstOrDefault(f => f.Name == relativePropertyPath);
      return field == null ? null : new SerializedProperty(field.Name, propertyPath + "." + field.Name, this, field, null);
    }
  }

  public abstract class PropertyDrawer
  {
    public virtual VisualElement CreatePropertyGUI(SerializedProperty property) => null;

    /// <summary>
    /// Host side: the drawer's element for the property, bound as the inspector binds it: each field
    /// in it with a binding path shows the relative property's value, and its changes are written back.
    /// </summary>
    public VisualElement CreateBoundPropertyGUI(SerializedProperty property)
    {
      VisualElement gui = CreatePropertyGUI(property);
      Bind(gui, property);
      return gui;
    }

    private static void Bind(VisualElement element, SerializedProperty property)
    {
      if (element is BindableElement { bindingPath: { Length: > 0 } path } field)
      {
        SerializedProperty relative = property.FindPropertyRelative(path);
        field.Bind(relative.boxedValue, value => relative.boxedValue = value);
      }
      foreach (VisualElement child in element.hierarchy.Children())
        Bind(child, property);
    }

    public virtual void OnGUI(Rect position, SerializedProperty property, GUIContent label)
    {
    }

    public virtual float GetPropertyHeight(SerializedProperty property, GUIContent label) => EditorGUIUtility.singleLineHeight;
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class CustomPropertyDrawer : Attribute
  {
    public CustomPropertyDrawer(Type type, bool useForChildren = false)
    {
    }
  }
}
