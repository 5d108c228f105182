/*
 * Edits a NestedBlueprintSpec: the path field is read-only and the modification field is
 * multiline. The whole element's display is toggled by whether the referenced bundle is missing,
 * checked once when the element is built.
 */
using Timberborn.CoreUI;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor
{
  [CustomBlueprintEditor(typeof(NestedBlueprintSpec))]
  class NestedBlueprintSpecElement : ObjectBlueprintElement<NestedBlueprintSpec>
  {

    private static readonly BlueprintFileBundleLoader BlueprintFileBundleLoader = BlueprintEditorServicesFactory.CreateBlueprintFileBundleLoader();
    private VisualElement _root;

    public object GetBaseSerializableValue()
    {
      return base.GetSerializableValue();
    }

    /// <summary>
    /// Returning null lets parents that drop null values skip this spec; NestedBlueprintElement
    /// reads the real value through GetBaseSerializableValue.
    /// </summary>
    public override object GetSerializableValue()
    {
      return null;
    }

    public override VisualElement CreateVisualElement()
    {
      _root = base.CreateVisualElement();

      _root.Q<TextField>("BlueprintPath").SetEnabled(false);
      _root.Q<TextField>("Modification").multiline = true;
      UpdateRootVisibility();
      
      return _root;
    }

    private void UpdateRootVisibility()
    {
      BlueprintFileBundle nestedBlueprintSpecBundle = BlueprintFileBundleLoader.GetBundle(Value.BlueprintPath);
      _root?.ToggleDisplayStyle(nestedBlueprintSpecBundle == null);
    }
  }
}
