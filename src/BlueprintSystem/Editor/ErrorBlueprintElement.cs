using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor;

internal class ErrorBlueprintElement : BlueprintElement
{
  /// <summary>
  /// Has no value to save; it only displays the failure in red with the element's path.
  /// </summary>
  public override object GetSerializableValue() => (object) null;

  public override VisualElement CreateVisualElement()
  {
    Label label = new Label("Error while creating element: " + this.GetPath());
    label.style.whiteSpace = (StyleEnum<WhiteSpace>) WhiteSpace.Normal;
    ((IStyle) label.style).color = (StyleColor) Color.red;
    ((IStyle) label.style).marginTop = (StyleLength) 10f;
    return (VisualElement) label;
  }
}
