/*
 * Shows an empty importer inspector without Apply or Revert buttons, leaving blueprint settings to
 * BlueprintEditor.
 */
using UnityEditor;
using UnityEditor.AssetImporters;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor
{
  [CustomEditor(typeof (BlueprintImporter))]
  internal class BlueprintImporterEditor : ScriptedImporterEditor
  {
    public override VisualElement CreateInspectorGUI() => new VisualElement();

    protected override bool needsApplyRevert => false;
  }
}
