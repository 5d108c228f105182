// Stand-in for the editor's Undo: RecordObject keeps the object's serialized fields; PerformUndo
// puts the last recorded state back, calls the object's OnValidate and raises undoRedoEvent.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;

namespace UnityEditor
{
  public struct UndoRedoInfo
  {
    public string undoName;
    public int undoGroup;
    public bool isRedo;
  }

  public static class Undo
  {
    private static readonly List<(Object Target, string Name, Dictionary<FieldInfo, object> Fields)> Steps = new();

    public delegate void UndoRedoEventCallback(in UndoRedoInfo undo);

    public static event UndoRedoEventCallback undoRedoEvent;

    /// <summary>Host side: the names of the recorded undo steps, oldest first.</summary>
    public static IEnumerable<string> StepNames => Steps.Select(step => step.Name);

    public static void RecordObject(Object objectToUndo, string name)
    {
      Steps.Add((objectToUndo, name, AssetDatabase.SerializedFields(objectToUndo.GetType()).ToDictionary(field => field, field => field.GetValue(objectToUndo))));
    }

    public static void PerformUndo()
    {
      if (Steps.Count == 0)
        return;
      var step = Steps[^1];
      Steps.RemoveAt(Steps.Count - 1);
      if (step.Target)
      {
        foreach (var (field, value) in step.Fields)
          field.SetValue(step.Target, value);
        for (System.Type type = step.Target.GetType(); type != null; type = type.BaseType)
        {
          MethodInfo onValidate = type.GetMethod("OnValidate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
          if (onValidate != null)
          {
            onValidate.Invoke(step.Target, null);
            break;
          }
        }
      }
      // isRedo always stays false because this stub keeps no redo history, unlike Unity, where an
      // undone step can be redone.
      UndoRedoInfo info = new() { undoName = step.Name, undoGroup = Steps.Count };
      undoRedoEvent?.Invoke(in info);
    }
  }
}
