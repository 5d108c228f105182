/*
 * Placeholder element that shows a red, wrapping label with the path of the element that failed to
 * build, and serializes as null.
 */
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor;

internal class ErrorBlueprintElement : BlueprintElement
{
  public override object GetSerializableValue() => null;

  public override VisualElement CreateVisualElement()
  {
    Label label = new Label("Error while creating element: " + this.GetPath());
    label.style.whiteSpace = WhiteSpace.Normal;
    label.style.color = Color.red;
    label.style.marginTop = 10f;
    return label;
  }
}
