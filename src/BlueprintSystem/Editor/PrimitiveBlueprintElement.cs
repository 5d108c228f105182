/*
 * Edits a single value of type T through the matching built-in field: int, float, bool, string,
 * Unity vectors or Color; any other type gets only a label. The field mirrors Value through
 * ValueChanged and commits user input back through SetValue. Null strings are replaced by empty
 * ones.
 */
using UnityEditor.UIElements;
using UnityEditor;
using UnityEngine.UIElements;
using UnityEngine;
using System;
using Timberborn.SerializationSystem;

namespace Timberborn.BlueprintSystem.Editor
{
  class PrimitiveBlueprintElement<T> : ValueBlueprintElement<T>
  {
    public override object GetSerializableValue()
    {
      return PrimitiveTypeSerialization.Serialize(Value);
    }

    public override VisualElement CreateVisualElement()
    {
      Type type = typeof(T);

      if (type == typeof(int))
      {
        return InitializeField(new IntegerField());
      }
      if (type == typeof(float))
      {
        return InitializeField(new FloatField());
      }
      if (type == typeof(bool))
      {
        return InitializeField(new Toggle());
      }
      if (type == typeof(string))
      {
        return InitializeField(new TextField());
      }
      if (type == typeof(Vector2))
      {
        return InitializeField(new Vector2Field());
      }
      if (type == typeof(Vector2Int))
      {
        return InitializeField(new Vector2IntField());
      }
      if (type == typeof(Vector3))
      {
        return InitializeField(new Vector3Field());
      }
      if (type == typeof(Vector3Int))
      {
        return InitializeField(new Vector3IntField());
      }
      if (type == typeof(Vector4))
      {
        return InitializeField(new Vector4Field());
      }
      if (type == typeof(Color))
      {
        return InitializeField(new ColorField());
      }
      return new Label($"{Name}: type {typeof(T)} not implemented yet");
    }

    public override void BindVisualElement(VisualElement visualElement)
    {
      BindBaseField((BaseField<T>)visualElement);
    }

    protected override void OnInitialize()
    {
      ReplaceStringIfNull();
    }

    protected override void OnValueChanged()
    {
      ReplaceStringIfNull();
    }

    private void ReplaceStringIfNull()
    {
      // Uses the setter without parent notification, which is allowed during initialization, where
      // SetValue is rejected.
      if (Value == null && typeof(T) == typeof(string))
      {
        // Cast through object because T is only known to be string at run time.
        SetValueWithoutNotifyingParent((T)(object)string.Empty);
      }
    }

    private VisualElement InitializeField(VisualElement visualElement)
    {
      BaseField<T> field = (BaseField<T>)visualElement;
      // The field name is the element's name, which other editors use to query fields such as
      // "BlueprintPath" or "Content".
      field.name = Name;
      field.label = ObjectNames.NicifyVariableName(Name);
      field.Q<Label>().AddToClassList(LabelClass);
      NameChanged += (_, _) => field.label = ObjectNames.NicifyVariableName(Name);
      BindBaseField(field);
      return field;
    }

    private void BindBaseField(BaseField<T> field)
    {
      // Later value changes update the field without raising its own change callback, so they do
      // not loop back into SetValue.
      ValueChanged += (_, _) => field.SetValueWithoutNotify(Value);
      field.SetValueWithoutNotify(Value);
      if (field is Toggle)
      {
        // A toggle commits on every click; other fields commit only when they lose focus, so
        // partial input is not applied on each keystroke.
        field.RegisterValueChangedCallback(evt => SetValue(evt.newValue));
      }
      else
      {
        field.RegisterCallback<FocusOutEvent>(_ => SetValue(field.value));
      }
    }
  }
}
