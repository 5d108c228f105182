/*
 * Edits a NonExistingSpec, which holds a spec's name and its raw JSON content. It shows a
 * missing-spec warning above the fields and saves the content as parsed JSON rather than as a
 * string.
 */
using UnityEngine;
using UnityEngine.UIElements;
using Timberborn.SerializationSystem;

namespace Timberborn.BlueprintSystem.Editor
{
  [CustomBlueprintEditor(typeof(NonExistingSpec))]
  class NonExistingSpecBlueprintElement : ObjectBlueprintElement<NonExistingSpec>
  {
    private static readonly SerializedObjectReaderWriter SerializedObjectReaderWriter = new(new JsonMerger());

    public override object GetSerializableValue()
    {
      return SerializedObjectReaderWriter.ReadJson(Value.Content);
    }

    public override VisualElement CreateVisualElement()
    {
      VisualElement result = base.CreateVisualElement();
      
      VisualTreeAsset missingSpecWarning = Resources.Load<VisualTreeAsset>("UI/Views/Editor/BlueprintSystem/MissingSpecWarning");
      // Only the template's first child is inserted, placed above the fields.
      VisualElement missingSpecWarningElement = missingSpecWarning.CloneTree().ElementAt(0);
      result.Insert(0, missingSpecWarningElement);

      result.Q<TextField>("Content").multiline = true;

      return result;
    }

    public override void OnChildChanged()
    {
      base.OnChildChanged();
      // Parents key serialized values by element name, so the name follows SpecName on load and
      // whenever it is edited.
      if (Name != Value.SpecName)
      {
        Rename(Value.SpecName);
      }
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      Rename(Value.SpecName);
    }
  }
}
