/*
 * Links an element tree to its asset. Create deserializes only the given asset into a Blueprint
 * and builds a root element from it, returning null if that fails. Save serializes the tree to
 * JSON. When the result differs from the current content, Save records an undo step, writes the
 * asset and its file, and marks the asset dirty. The deserializer is built on the first Create and
 * reused by every later saver.
 */
using Timberborn.AssetSystem;
using Timberborn.AssetSystem.Editor;
using Timberborn.SerializationSystem;
using UnityEditor;
using UnityEngine;

namespace Timberborn.BlueprintSystem.Editor
{
  internal class BlueprintElementSaver
  {
    /// <summary>
    /// Used as the prefix of undo names; BlueprintEditor reimports on undo or redo of records that
    /// start with it.
    /// </summary>
    public static readonly string RedoName = "Update blueprint";
    
    private readonly BlueprintEditorAsset _blueprintEditorAsset;
    private readonly SerializedObjectReaderWriter _serializedObjectReaderWriter = new SerializedObjectReaderWriter(new JsonMerger());
    private static BlueprintDeserializer blueprintDeserializer;

    public RootBlueprintElement RootBlueprintElement { get; }

    private BlueprintElementSaver(
      RootBlueprintElement rootBlueprintElement,
      BlueprintEditorAsset blueprintEditorAsset)
    {
      this.RootBlueprintElement = rootBlueprintElement;
      this._blueprintEditorAsset = blueprintEditorAsset;
    }

    [MenuItem("Timberborn/Resave all blueprints", false, 250)]
    public static void ResaveAllBlueprints()
    {
      foreach (string guid in AssetDatabase.FindAssets("t:BlueprintAsset"))
      {
        string assetPath = AssetDatabase.GUIDToAssetPath(guid);
        BlueprintAsset asset = AssetDatabase.LoadAssetAtPath<BlueprintAsset>(assetPath);
        if (asset != null)
        {
          BlueprintImporter importer = AssetImporter.GetAtPath(assetPath) as BlueprintImporter;
          // Assets with validation disabled are skipped, as BlueprintEditor also does.
          if (importer != null && !importer.DisableBlueprintValidation)
            BlueprintElementSaver.Create(asset)?.Save();
        }
      }
    }

    public static BlueprintElementSaver Create(BlueprintAsset blueprintAsset)
    {
      if (blueprintDeserializer == null)
        blueprintDeserializer = BlueprintEditorServicesFactory.CreateBlueprintDeserializer();

      // The bundle holds only this asset, so the asset is deserialized on its own.
      BlueprintFileBundle singleBundle = BlueprintFileBundle.CreateSingle(blueprintAsset);
      Blueprint blueprint = blueprintDeserializer.DeserializeSafe(singleBundle);
      // If building fails, the factory returns an error element and no saver is made.
      if (BlueprintElementFactory.Create(typeof (Blueprint), blueprint, blueprintAsset.Name, null) is not RootBlueprintElement rootBlueprintElement)
        return null;
      BlueprintEditorAsset blueprintEditorAsset = new BlueprintEditorAsset(blueprintAsset);
      return new BlueprintElementSaver(rootBlueprintElement, blueprintEditorAsset);
    }

    public void Save()
    {
            // The cast assumes the root element serializes to a SerializedObject.
            SerializedObject serializedObject = (SerializedObject) this.RootBlueprintElement.GetSerializableValue();
      this.Save(this._serializedObjectReaderWriter.WriteJson(serializedObject));
    }

    public void Save(string content)
    {
      BlueprintAsset blueprintAsset = this._blueprintEditorAsset.BlueprintAsset;
      // Unchanged content returns early, so no empty undo step is recorded and no dirty mark is
      // set.
      if (content == blueprintAsset.Content)
                return;
      // Recorded before the change so that undo restores the previous content.
      Undo.RecordObject(blueprintAsset, $"{BlueprintElementSaver.RedoName} {blueprintAsset.Path}");
      this._blueprintEditorAsset.SetContentAndSave(content);
      EditorUtility.SetDirty(blueprintAsset);
    }
  }
}
