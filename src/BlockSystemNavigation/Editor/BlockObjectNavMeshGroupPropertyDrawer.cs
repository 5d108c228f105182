/*
 * Builds the inspector UI for a BlockObjectNavMeshGroup field from a Resources UXML template, and
 * shows the GroupName text field only while the UseGroup toggle is on.
 */
using Timberborn.CoreUI;
using UnityEditor;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlockSystemNavigation.Editor
{
  [CustomPropertyDrawer(typeof(BlockObjectNavMeshGroup))]
  internal class BlockObjectNavMeshGroupPropertyDrawer : PropertyDrawer
  {
    public override VisualElement CreatePropertyGUI(SerializedProperty property)
    {
      VisualElement visualElement = new VisualElement();
      Resources.Load<VisualTreeAsset>("UI/Views/Editor/BlockSystemNavigation/BlockObjectNavMeshGroup").CloneTree(visualElement);
      TextField groupName = visualElement.Q<TextField>("GroupName");
      Toggle useGroup = visualElement.Q<Toggle>("UseGroup");
      useGroup.RegisterValueChangedCallback(evt =>
      {
        groupName.ToggleDisplayStyle(evt.newValue);
        // Turning the toggle off empties the name, so the hidden field keeps no old group name.
        // Turning it on leaves the current text as it is.
        groupName.value = evt.newValue ? groupName.value : string.Empty;
      });
      groupName.ToggleDisplayStyle(useGroup.value);
      return visualElement;
    }
  }
}
