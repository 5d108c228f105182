/*
 * A nested blueprint element shown as a foldout with a name field, a remove button and a
 * visibility checkbox. In the preview it owns a non-editable GameObject under its parent's, and
 * DrawPreview turns that object on or off from the checkbox. Visibility is kept in EditorPrefs per
 * element path. Renaming is possible only under a ChildrenRootWrapperBlueprintElement, which
 * checks the new name when the field loses focus.
 */
using Timberborn.CoreUI;
using UnityEditor;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor;

internal class ChildRootBlueprintElement : RootBlueprintElement
{
  private static readonly string VisibilityToggleKey = "Timberborn.VisibilityToggle_";
  private Foldout _foldout;
  private Toggle _visibilityToggle;
  private GameObject _gameObject;
  protected TextField NameField;

  public override void BuildPreview(GameObject parentObject)
  {
    this._gameObject = new GameObject(this.Name)
    {
      hideFlags = HideFlags.NotEditable
    };
    this._gameObject.transform.SetParent(parentObject.transform, false);
    // The base builds into this element's own object, so deactivating it hides the whole subtree.
    base.BuildPreview(this._gameObject);
  }

  public override void DrawPreview()
  {
    // Before the UI exists the toggle is null, and the element counts as visible.
    if (this._visibilityToggle == null || this._visibilityToggle.value)
    {
      this._gameObject?.SetActive(true);
      base.DrawPreview();
    }
    else
      this._gameObject?.SetActive(false);
  }

  protected override VisualElement CreateParentVisualElement()
  {
    string templatePath = "UI/Views/Editor/BlueprintSystem/ChildBlueprintElementHeader";
    this._foldout = FoldoutExtensions.Create(this, this.Name, true, templatePath);
    // Hides the foldout's own label; the header template's name field shows the name instead.
    this._foldout.Q<Label>().ToggleDisplayStyle(false);
    this._foldout.Q<Button>("RemoveButton").RegisterCallback<ClickEvent>(_ => this.Remove());
    this.SetupNameField();
    this.SetupVisibilityToggle();
    return this._foldout;
  }

  protected override void OnRemoved()
  {
    this._foldout?.RemoveFromHierarchy();
  }

  private void SetupNameField()
  {
    // The preview object was created with the old name, so a rename asks for a rebuild.
    this.NameChanged += (_, __) => this.RequestPreviewRebuild();
    this.NameField = this._foldout.Q<TextField>("NameField");
    this.NameField.value = this.Name;
    // The cast in the focus-out handler relies on this: the field can be edited only when the
    // parent is the wrapper.
    this.NameField.SetEnabled(this.Parent is ChildrenRootWrapperBlueprintElement);
    this.NameField.RegisterCallback<FocusOutEvent>(_ =>
    {
      if (((ChildrenRootWrapperBlueprintElement) this.Parent).IsChildNameValid(this.NameField.value))
      {
        this.Rename(this.NameField.value);
        this.OnChildChanged();
      }
      else
        this.NameField.SetValueWithoutNotify(this.Name);
    });
  }

  private void SetupVisibilityToggle()
  {
    this._visibilityToggle = this._foldout.Q<Toggle>("VisibilityToggle");
    this._visibilityToggle.value = EditorPrefs.GetBool(this.GetVisibilityToggleKey(), true);
    this._visibilityToggle.RegisterValueChangedCallback(evt =>
    {
      EditorPrefs.SetBool(this.GetVisibilityToggleKey(), evt.newValue);
      SceneView.RepaintAll();
    });
  }

  /// <summary>
  /// Keyed by the element's path so each child keeps its own stored visibility.
  /// </summary>
  private string GetVisibilityToggleKey() => ChildRootBlueprintElement.VisibilityToggleKey + this.GetPath();
}
