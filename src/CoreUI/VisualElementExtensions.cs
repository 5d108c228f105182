/*
 * Shows or hides a UI Toolkit element by setting its inline display style, and reads that style
 * back.
 */
using UnityEngine.UIElements;

namespace Timberborn.CoreUI
{
  public static class VisualElementExtensions
  {
    public static void ToggleDisplayStyle(this VisualElement visualElement, bool visible)
    {
      visualElement.style.display = visible ? DisplayStyle.Flex : DisplayStyle.None;
    }

    public static bool IsDisplayed(this VisualElement visualElement)
    {
      return visualElement.style.display.value != DisplayStyle.None;
    }
  }
}
