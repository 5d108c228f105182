// Stand-in for the UI toolkit's controls: text elements, labels, buttons (a click runs `clicked`),
// bindable value fields (a changed value raises ChangeEvent, SetValueWithoutNotify does not),
// toggles (a click flips them), foldouts and dropdown menus.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.UIElements
{
  public class TextElement : VisualElement
  {
    public string text { get; set; }
  }

  public class Label : TextElement
  {
    public Label()
    {
    }

    public Label(string text) => this.text = text;
  }

  public class Button : TextElement
  {
    public Button()
    {
    }

    public Button(Action clickEvent) => clicked += clickEvent;

    public event Action clicked;

    internal override void DefaultAction(EventBase e)
    {
      if (e is ClickEvent)
        clicked?.Invoke();
    }
  }

  public class BindableElement : VisualElement
  {
    public string bindingPath { get; set; }

    /// <summary>Host side (the inspector's binding): shows the bound value, then writes each change back.</summary>
    internal virtual void Bind(object bound, Action<object> write)
    {
    }
  }

  public abstract class BaseField<TValueType> : BindableElement, INotifyValueChanged<TValueType>
  {
    private TValueType _value;

    protected BaseField(string label, VisualElement visualInput)
    {
      labelElement.AddToClassList("unity-base-field__label");
      this.visualInput = visualInput ?? new VisualElement();
      this.visualInput.AddToClassList("unity-base-field__input");
      hierarchy.Add(this.visualInput);
      this.label = label;
    }

    public Label labelElement { get; } = new();

    public string label
    {
      get => labelElement.text;
      set
      {
        labelElement.text = value;
        if (string.IsNullOrEmpty(value))
          labelElement.RemoveFromHierarchy();
        else if (labelElement.parent != this)
          hierarchy.Insert(0, labelElement);
      }
    }

    public TValueType value
    {
      get => _value;
      set
      {
        if (EqualityComparer<TValueType>.Default.Equals(_value, value))
          return;
        TValueType previous = _value;
        SetValueWithoutNotify(value);
        // Raises ChangeEvent even when the field is in no panel; Unity's BaseField only sets the
        // value then, without sending the event.
        SendEvent(ChangeEvent<TValueType>.GetPooled(previous, value));
      }
    }

    protected VisualElement visualInput { get; }

    public virtual void SetValueWithoutNotify(TValueType newValue) => _value = newValue;

    internal override void Bind(object bound, Action<object> write)
    {
      if (bound is TValueType boundValue)
        value = boundValue;
      this.RegisterValueChangedCallback(e => write(e.newValue));
    }

    /// <summary>
    /// Host side: types text into the field as a user does: the value read from the text (numbers,
    /// "x, y, z" vectors and colours, enum names, true/false), raising ChangeEvent when it differs,
    /// then focus leaving the field (FocusOutEvent). A disabled field refuses.
    /// </summary>
    public void Type(string text)
    {
      if (!enabledInHierarchy)
        throw new InvalidOperationException($"Field {name} is disabled.");
      value = (TValueType) Parse(text, typeof(TValueType) == typeof(Enum) ? _value?.GetType() : typeof(TValueType));
      SendEvent(FocusOutEvent.GetPooled());
    }

    private static object Parse(string text, Type type)
    {
      if (type == typeof(string))
        return text;
      if (type.IsEnum)
        return Enum.Parse(type, text, true);
      if (type.IsPrimitive)
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
      string[] parts = text.Trim('(', ')', ' ').Split(',');
      object result = Activator.CreateInstance(type);
      var fields = type.GetFields().Where(field => !field.IsStatic).ToArray();
      if (fields.Length == 0 || parts.Length > fields.Length)
        throw new FormatException($"Cannot read {type.Name} from \"{text}\".");
      for (int i = 0; i < parts.Length; i++)
        fields[i].SetValue(result, Convert.ChangeType(parts[i].Trim(), fields[i].FieldType, CultureInfo.InvariantCulture));
      return result;
    }
  }

  public class Toggle : BaseField<bool>
  {
    private Label _text;

    public Toggle() : this(null)
    {
    }

    public Toggle(string label) : base(label, null) => visualInput.Add(new VisualElement { name = "unity-checkmark" });

    public string text
    {
      get => _text?.text;
      set
      {
        if (_text == null)
          visualInput.Add(_text = new Label());
        _text.text = value;
      }
    }

    internal override void DefaultAction(EventBase e)
    {
      if (e is ClickEvent)
        value = !value;
    }
  }

  public class TextField : BaseField<string>
  {
    public TextField() : this(null)
    {
    }

    public TextField(string label) : base(label, null) => SetValueWithoutNotify(string.Empty);

    public bool multiline { get; set; }
  }

  public class IntegerField : BaseField<int>
  {
    public IntegerField() : base(null, null)
    {
    }
  }

  public class FloatField : BaseField<float>
  {
    public FloatField() : base(null, null)
    {
    }
  }

  public class Vector2Field : BaseField<Vector2>
  {
    public Vector2Field() : base(null, null)
    {
    }
  }

  public class Vector2IntField : BaseField<Vector2Int>
  {
    public Vector2IntField() : base(null, null)
    {
    }
  }

  public class Vector3Field : BaseField<Vector3>
  {
    public Vector3Field() : base(null, null)
    {
    }
  }

  public class Vector3IntField : BaseField<Vector3Int>
  {
    public Vector3IntField() : base(null, null)
    {
    }
  }

  public class Vector4Field : BaseField<Vector4>
  {
    public Vector4Field() : base(null, null)
    {
    }
  }

  public class EnumField : BaseField<Enum>
  {
    public EnumField() : base(null, null)
    {
    }

    public EnumField(Enum defaultValue) : this() => Init(defaultValue);

    /// <summary>
    /// Only stores the value without notifying; Unity's Init also records the enum type and its
    /// choices for the menu.
    /// </summary>
    public void Init(Enum defaultValue) => SetValueWithoutNotify(defaultValue);
  }

  public class Foldout : VisualElement, INotifyValueChanged<bool>
  {
    private readonly Toggle _toggle = new();
    private readonly VisualElement _content = new() { name = "unity-content" };

    public Foldout()
    {
      hierarchy.Add(_toggle);
      hierarchy.Add(_content);
      _toggle.SetValueWithoutNotify(true);
      _toggle.RegisterValueChangedCallback(e =>
      {
        value = _toggle.value;
        e.StopPropagation();
      });
    }

    public override VisualElement contentContainer => _content;

    public string text
    {
      get => _toggle.text;
      set => _toggle.text = value;
    }

    public bool value
    {
      get => _toggle.value;
      set
      {
        if (value == _content.style.display.value.Equals(DisplayStyle.Flex))
          return;
        SetValueWithoutNotify(value);
        SendEvent(ChangeEvent<bool>.GetPooled(!value, value));
      }
    }

    public void SetValueWithoutNotify(bool newValue)
    {
      _toggle.SetValueWithoutNotify(newValue);
      _content.style.display = newValue ? DisplayStyle.Flex : DisplayStyle.None;
    }
  }

  public class DropdownMenu
  {
    private readonly List<DropdownMenuItem> _items = new();

    public List<DropdownMenuItem> MenuItems() => _items;

    public void AppendAction(string actionName, Action<DropdownMenuAction> action) => _items.Add(new DropdownMenuAction(actionName, action));
  }

  public abstract class DropdownMenuItem
  {
  }

  public class DropdownMenuAction : DropdownMenuItem
  {
    private readonly Action<DropdownMenuAction> _action;

    public DropdownMenuAction(string actionName, Action<DropdownMenuAction> actionCallback)
    {
      name = actionName;
      _action = actionCallback;
    }

    public string name { get; }

    public void Execute() => _action?.Invoke(this);
  }
}
