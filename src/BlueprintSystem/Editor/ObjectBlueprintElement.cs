/*
 * Edits an object of type T as a foldout with one child element per serialized property. Values
 * flow both ways: a child change rebuilds T from all children and passes it up without re-entering
 * this element. A new value set from above is pushed down to each child without bouncing back up.
 * Specs get a header with a remove button.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Reflection;
using Timberborn.SerializationSystem;
using UnityEditor;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor
{
  public class ObjectBlueprintElement<T> : ValueBlueprintElement<T>
  {
    private Foldout _root;

    public override object GetSerializableValue()
    {
      Dictionary<string, object> properties = new();
      foreach (BlueprintElement child in Children)
      {
        // Keys are child names, so a duplicate name throws; null child values are kept.
        properties.Add(child.Name, child.GetSerializableValue());
      }
      return new SerializedObject(properties);
    }

    public override VisualElement CreateVisualElement()
    {
      _root = CreateFoldout();
      NameChanged += (_, _) => _root.text = ObjectNames.NicifyVariableName(Name);
      foreach (BlueprintElement child in Children)
      {
        _root.Add(child.CreateVisualElement());
      }
      return _root;
    }

    public override void OnChildChanged()
    {
      T newValue;
      if (Value is ComponentSpec spec)
      {
        //This is a hack to ensure we're not modifying an old immutable struct. Since some C# stuff calls copy constructors instead of Reference Equality, we can get old data back.
        newValue = (T)(object)(spec with { });
      }
      else
      {
        // Non-spec types need a parameterless constructor.
        newValue = Activator.CreateInstance<T>();
      }

      foreach (PropertyInfo property in typeof(T).GetSerializedProperties())
      {
        IValueOwner valueOwner = (IValueOwner)GetChild(property.Name);
        property.SetValue(newValue, valueOwner.ObjectValue);
      }
      // Not notifying self keeps the just-read values from being pushed back down to the children;
      // the parent is still told.
      SetValueWithoutNotifyingSelf(newValue);
    }

    protected override void OnInitialize()
    {
      if (Value == null)
      {
        // A null value is replaced by a default instance before children are created from its
        // properties.
        SetValueWithoutNotifying(Activator.CreateInstance<T>());
      }

      foreach (PropertyInfo property in typeof(T).GetSerializedProperties())
      {
        object value = property.GetValue(Value);
        BlueprintElementFactory.Create(property.PropertyType, value, property.Name, this);
      }
    }

    protected override void OnValueChanged()
    {
      if (Value == null)
      {
        // A null value becomes a default instance through the call that still notifies this
        // element; the children are not touched on this pass.
        SetValueWithoutNotifyingParent(Activator.CreateInstance<T>());
        return;
      }

      foreach (PropertyInfo property in typeof(T).GetSerializedProperties())
      {
        IValueOwner valueOwner = (IValueOwner)GetChild(property.Name);
        object value = property.GetValue(Value);
        // Children are updated without notifying their parent, which is this element.
        valueOwner.SetValueWithoutNotifyingParent(value);
      }
    }

    protected override void OnRemoved()
    {
      _root?.RemoveFromHierarchy();
    }

    protected virtual Foldout CreateFoldout()
    {
      if (IsSpec)
      {
        const string templatePath = "UI/Views/Editor/BlueprintSystem/SpecBlueprintElementHeader";

        Foldout result = FoldoutExtensions.Create(this, ObjectNames.NicifyVariableName(Name), true, templatePath);
        result.Q<Button>("RemoveButton").RegisterCallback<ClickEvent>(_ => Remove());
        return result;
      }
      else
      {
        return FoldoutExtensions.Create(this, ObjectNames.NicifyVariableName(Name), true);
      }
    }

    /// <summary>
    /// True for ComponentSpec and its subclasses; decides whether the foldout gets the spec header.
    /// </summary>
    private static bool IsSpec => typeof(T).IsSubclassOf(typeof(ComponentSpec)) || typeof(T) == typeof(ComponentSpec);
  }
}
