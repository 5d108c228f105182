/*
 * Edits an AnimationCurveSpec in the blueprint editor with a Unity CurveField. The field starts
 * from the spec converted to an AnimationCurve, and each edit is converted back and stored with
 * SetValue.
 */
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEditor.UIElements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.UnityEngineSpecs.Editor {
  [CustomBlueprintEditor(typeof(AnimationCurveSpec))]
  public class AnimationCurveSpecBlueprintElement : ObjectBlueprintElement<AnimationCurveSpec> {

    public override VisualElement CreateVisualElement() {
      var animationCurveField = new CurveField {
        label = ObjectNames.NicifyVariableName(Name),
        value = Value.ToAnimationCurve(),
      };
      // Gives the field's own label the shared label class.
      animationCurveField.Q<Label>().AddToClassList(LabelClass);
      animationCurveField.RegisterValueChangedCallback(evt => SetValue(AnimationCurveSpec.FromAnimationCurve(evt.newValue)));
      return animationCurveField;
    }
  }
}
