/*
 * Serializes a blueprint child that points at another blueprint file as a path plus only the
 * changes made on top of that file. On initialization and on every child change, it reads the path
 * from the NestedBlueprintSpec child, loads that file's bundle and caches the bundle's merged JSON
 * as the original. When saving, it writes the current element to JSON and diffs it against that
 * original. If no bundle was found, it parses the modification text typed into the spec child and
 * saves it as is.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Timberborn.AssetSystem;
using Timberborn.AssetSystem.Editor;
using Timberborn.SerializationSystem;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor
{
  class NestedBlueprintElement : ChildRootBlueprintElement
  {

    private static readonly SerializedObjectReaderWriter SerializedObjectReaderWriter = new(new JsonMerger());
    private static readonly BlueprintFileBundleLoader BlueprintFileBundleLoader = BlueprintEditorServicesFactory.CreateBlueprintFileBundleLoader();

    private static readonly JsonDiffer JsonDiffer = new();

    private static readonly JsonMerger JsonMerger = new();

    /// <summary>
    /// Merged JSON of the referenced bundle; stays null until a bundle is found, and whether it is
    /// set selects the save path in GetSerializableValue.
    /// </summary>
    private string _originalJson;

    private string _blueprintPath;

    public override VisualElement CreateVisualElement()
    {
      VisualElement result = base.CreateVisualElement();
      // The child's name comes from the referenced blueprint and is not editable here.
      NameField.SetEnabled(false);
      return result;
    }

    public override object GetSerializableValue()
    {
      SerializedObject result = new SerializedObject();
      result.Set(NestedBlueprintSpec.BlueprintPathKey, _blueprintPath);
      if (string.IsNullOrEmpty(_originalJson))
      {
        // With no original to diff against, the spec child's own Modification string is used;
        // Single throws unless there is exactly one child.
        string rawModification = ((SerializedObject)((NestedBlueprintSpecElement)Children.Single()).GetBaseSerializableValue()).Get<string>(NestedBlueprintSpec.ModificationKey);
        if (!String.IsNullOrEmpty(rawModification))
        {
          SerializedObject modification = SerializedObjectReaderWriter.ReadJson(rawModification);
          result.Set(NestedBlueprintSpec.ModificationKey, modification);
        }
      }
      else
      {
        SerializedObject value = (SerializedObject)base.GetSerializableValue();
        string modified = SerializedObjectReaderWriter.WriteJson(value);
        // An empty diff means nothing changed, and the modification key is then left out.
        string diff = JsonDiffer.GenerateDiffJson(_originalJson, modified);
        if (!String.IsNullOrEmpty(diff))
        {
          SerializedObject modification = SerializedObjectReaderWriter.ReadJson(diff);
          result.Set(NestedBlueprintSpec.ModificationKey, modification);
        }
      }
      return result;
    }

    public override void OnChildChanged()
    {
      base.OnChildChanged();
      SetNestedBlueprintData();
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      SetNestedBlueprintData();
    }

    private void SetNestedBlueprintData()
    {
      ObjectBlueprintElement<NestedBlueprintSpec> nestedBlueprintSpecElement = (ObjectBlueprintElement<NestedBlueprintSpec>)GetChild(nameof(NestedBlueprintSpec));
      _blueprintPath = nestedBlueprintSpecElement.Value.BlueprintPath;
      BlueprintFileBundle nestedBlueprintSpecBundle = BlueprintFileBundleLoader.GetBundle(_blueprintPath);
      if (nestedBlueprintSpecBundle != null)
      {
        // Each JSON file of the bundle is parsed and merged in bundle order into one object; a
        // missing bundle leaves the previous original in place.
        JObject result = JsonMerger.Merge(nestedBlueprintSpecBundle.Jsons
          .Select(JObject.Parse));
        _originalJson = result.ToString();
      }
    }
  }
}
