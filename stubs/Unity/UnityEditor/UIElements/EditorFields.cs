// Stand-in for the editor's UnityEditor.UIElements controls: object, colour, enum-flags and curve
// fields, and the toolbar menu.
using System;
using UnityEngine;
using UnityEngine.UIElements;
using Object = UnityEngine.Object;

namespace UnityEditor.UIElements
{
  public class ObjectField : BaseField<Object>
  {
    private readonly Label _display = new();

    public ObjectField() : base(null, null)
    {
      visualInput.AddToClassList("unity-object-field__input");
      visualInput.Add(_display);
      SetValueWithoutNotify(null);
    }

    public Type objectType { get; set; } = typeof(Object);

    public bool allowSceneObjects { get; set; }

    public override void SetValueWithoutNotify(Object newValue)
    {
      base.SetValueWithoutNotify(newValue);
      _display.text = newValue ? newValue.name : $"None ({ObjectNames.NicifyVariableName(objectType?.Name)})";
    }
  }

  public class ColorField : BaseField<Color>
  {
    public ColorField() : base(null, null)
    {
    }
  }

  public class EnumFlagsField : BaseField<Enum>
  {
    public EnumFlagsField() : base(null, null)
    {
    }

    public EnumFlagsField(Enum defaultValue) : this() => Init(defaultValue, false);

    /// <summary>
    /// includeObsoleteValues is ignored in this stub; in Unity it decides whether obsolete enum
    /// values are listed in the field's menu.
    /// </summary>
    public void Init(Enum defaultValue, bool includeObsoleteValues) => SetValueWithoutNotify(defaultValue);
  }

  public class CurveField : BaseField<AnimationCurve>
  {
    public CurveField() : base(null, null)
    {
    }
  }

  public class ToolbarMenu : TextElement
  {
    public static readonly string ussClassName = "unity-toolbar-menu";

    public ToolbarMenu()
    {
      AddToClassList(ussClassName);
      AddToClassList("unity-toolbar-menu__container");
    }

    public DropdownMenu menu { get; } = new();
  }
}
