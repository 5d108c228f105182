/*
 * Inspector drawer that collapses an entrance spec to its single checkbox while it has no
 * entrance. It shows every child field only when the checkbox is set.
 */
using UnityEditor;
using UnityEngine;

namespace Timberborn.BlockSystem.Editor
{
  [CustomPropertyDrawer(typeof(EntranceBlockSpec))]
  public class EntranceBlockSpecPropertyDrawer : PropertyDrawer
  {
    public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
    {
      SerializedProperty hasEntranceProperty = property.FindPropertyRelative("_hasEntrance");
      SerializedProperty coordinatesProperty = property.FindPropertyRelative("_coordinates");
      bool hasEntrance = hasEntranceProperty.boolValue;
      EditorGUI.BeginProperty(position, label, property);
      if (hasEntrance)
      {
        EditorGUI.PropertyField(position, property, label, includeChildren: true);
      }
      else
      {
        // Resets the coordinates on every draw while there is no entrance, so no stale coordinates
        // remain once it is turned off.
        coordinatesProperty.vector3IntValue = Vector3Int.zero;
        EditorGUI.PropertyField(position, hasEntranceProperty, label, includeChildren: true);
      }
      EditorGUI.EndProperty();
    }

    public override float GetPropertyHeight(SerializedProperty property, GUIContent label)
    {
      if (!property.FindPropertyRelative("_hasEntrance").boolValue)
      {
        // This must match the single field drawn in OnGUI, or the inspector rows would overlap or
        // leave gaps.
        return EditorGUIUtility.singleLineHeight;
      }
      return EditorGUI.GetPropertyHeight(property, label, includeChildren: true);
    }
  }
}
