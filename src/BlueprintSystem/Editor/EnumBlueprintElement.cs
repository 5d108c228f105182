/*
 * Edits an enum value with an EnumField, or an EnumFlagsField when the enum has [Flags], and
 * serializes it through PrimitiveTypeSerialization. CreateVisualElement builds a new field;
 * BindVisualElement reuses a given one. In both, edits in the field call SetValue and ValueChanged
 * pushes the value back to the field.
 */
using System;
using Timberborn.SerializationSystem;
using UnityEditor;
using UnityEditor.UIElements;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor;

internal class EnumBlueprintElement<T> : ValueBlueprintElement<T> where T : Enum
{
  public override object GetSerializableValue()
  {
    return PrimitiveTypeSerialization.Serialize(this.Value);
  }

  public override VisualElement CreateVisualElement()
  {
    T value = this.Value;
    // Only a [Flags] attribute declared on the enum type itself counts.
    BaseField<Enum> field = !typeof (T).IsDefined(typeof (FlagsAttribute), false) ? new EnumField(value) : new EnumFlagsField(value);
    field.label = ObjectNames.NicifyVariableName(this.Name);
    field.Q<Label>().AddToClassList(BlueprintElement.LabelClass);
    this.NameChanged += (_, __) => field.label = ObjectNames.NicifyVariableName(this.Name);
    this.ValueChanged += (_, __) => field.value = this.Value;
    field.RegisterValueChangedCallback(evt => this.SetValue((T) evt.newValue));
    return field;
  }

  public override void BindVisualElement(VisualElement visualElement)
  {
    if (visualElement is BaseField<Enum> field)
    {
      if (field is EnumFlagsField enumFlagsField)
        enumFlagsField.Init(this.Value, false);
      else if (field is EnumField enumField)
        enumField.Init(this.Value);
      this.ValueChanged += (_, __) => field.value = this.Value;
      field.RegisterValueChangedCallback(evt => this.SetValue((T) evt.newValue));
    }
    else
      throw new NotSupportedException("Binding visual element is not supported for " + this.GetType().Name + ".");
  }
}
