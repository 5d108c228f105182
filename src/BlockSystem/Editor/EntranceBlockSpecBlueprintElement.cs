/*
 * Edits an entrance spec. The coordinates field is enabled only while HasEntrance is set. When the
 * "Entrance" preview toggle is on, an orange arrow and a flat wire square mark the entrance cell
 * in the scene, and then the base preview is drawn.
 */
using Timberborn.BlueprintSystem.Editor;
using Timberborn.Coordinates;
using UnityEditor;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlockSystem.Editor
{
  [CustomBlueprintEditor(typeof(EntranceBlockSpec))]
  internal class EntranceBlockSpecBlueprintElement : ObjectBlueprintElement<EntranceBlockSpec>
  {
    public override VisualElement CreateVisualElement()
    {
      VisualElement result = base.CreateVisualElement();
      Vector3IntField coordinatesField = result.Q<Vector3IntField>();
      // Keeps the enabled state in step with later edits. The call after it sets the initial
      // state.
      ValueChanged += delegate
      {
        coordinatesField.SetEnabled(Value.HasEntrance);
      };
      coordinatesField.SetEnabled(Value.HasEntrance);
      return result;
    }

    public override void DrawPreview()
    {
      if (Value.HasEntrance && BlueprintPreviewToggles.Get("Entrance"))
      {
        // The parent is assumed to be the BlockObjectSpec element. Subtracting its BaseZ lines the
        // marker up with the block previews.
        int baseZ = ((ValueBlueprintElement<BlockObjectSpec>)Parent).Value.BaseZ;
        Vector3 position = CoordinateSystem.GridToWorldCentered(Value.Coordinates - new Vector3Int(0, 0, baseZ));
        Handles.color = new Color(1f, 0.5f, 0f);
        // The arrow starts 0.4 units forward of the cell centre and points back across it.
        Handles.ArrowHandleCap(0, position + Vector3.forward * 0.4f, Quaternion.LookRotation(Vector3.back), 0.7f, EventType.Repaint);
        Handles.DrawWireCube(position, new Vector3(0.95f, 0f, 0.95f));
      }
      base.DrawPreview();
    }
  }
}
