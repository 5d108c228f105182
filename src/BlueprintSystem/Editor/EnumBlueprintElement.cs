using System;
using Timberborn.SerializationSystem;
using UnityEditor;
using UnityEditor.UIElements;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor;

/// <summary>
/// Flags enums get a multi-select field, others a single-choice field.
/// </summary>
internal class EnumBlueprintElement<T> : ValueBlueprintElement<T> where T : Enum
{
  public override object GetSerializableValue()
  {
    return PrimitiveTypeSerialization.Serialize((object) this.Value);
  }

  public override VisualElement CreateVisualElement()
  {
    T obj = this.Value;
    BaseField<Enum> field = !typeof (T).IsDefined(typeof (FlagsAttribute), false) ? (BaseField<Enum>) new EnumField((Enum) obj) : (BaseField<Enum>) new EnumFlagsField((Enum) obj);
    field.label = ObjectNames.NicifyVariableName(this.Name);
    ((VisualElement) field.Q<Label>((string) null, (string) null)).AddToClassList(BlueprintElement.LabelClass);
    // Label and value follow later renames and value changes from code.
    this.NameChanged += (EventHandler) ((_, __) => field.label = ObjectNames.NicifyVariableName(this.Name));
    this.ValueChanged += (EventHandler) ((_, __) => field.value = (Enum) this.Value);
    field.RegisterValueChangedCallback((EventCallback<ChangeEvent<Enum>>) (evt => this.SetValue((T) (object) evt.newValue)));
    return (VisualElement) field;
  }

  /// <summary>
  /// Binds an existing field instead of creating one; any element other than an enum field is
  /// rejected.
  /// </summary>
  public override void BindVisualElement(VisualElement visualElement)
  {
    if (visualElement is BaseField<Enum> field)
    {
      if (field is EnumFlagsField enumFlagsField)
        enumFlagsField.Init((Enum) this.Value, false);
      else if (field is EnumField enumField)
        enumField.Init((Enum) this.Value);
      this.ValueChanged += (EventHandler) ((_, __) => field.value = (Enum) this.Value);
      field.RegisterValueChangedCallback((EventCallback<ChangeEvent<Enum>>) (evt => this.SetValue((T) (object) evt.newValue)));
    }
    else
      throw new NotSupportedException("Binding visual element is not supported for " + this.GetType().Name + ".");
  }
}
