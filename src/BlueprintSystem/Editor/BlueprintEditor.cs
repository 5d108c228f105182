/*
 * Provides the custom inspector for a BlueprintAsset. OnEnable builds an element tree through
 * BlueprintElementSaver, and the tree's change event only raises _wasChanged. Update then writes
 * the tree back to the asset at most once per 500 ms cooldown, refreshes the raw text field, and
 * rebuilds or repaints the BlueprintPreview stage when that stage is showing this editor. Reimport
 * sets _disableAssetUpdate, which stops all later saves from this instance. Disk changes, undo or
 * redo of records named with BlueprintElementSaver.RedoName, and raw text edits all lead to a
 * reimport. OnDisable flushes pending changes before unsubscribing.
 */
using System.Diagnostics;
using System.IO;
using Timberborn.AssetSystem;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.UIElements;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Timberborn.BlueprintSystem.Editor
{
  [CustomEditor(typeof (BlueprintAsset))]
  internal class BlueprintEditor : UnityEditor.Editor
  {
    /// <summary>
    /// Started anew in OnEnable, so the first throttled save in Update also waits for the 500 ms
    /// cooldown.
    /// </summary>
    private Stopwatch _cooldownStopwatch = new Stopwatch();
    private BlueprintElementSaver _blueprintElementSaver;
    private BlueprintImporter _blueprintImporter;
    private BlueprintEditorAsset _blueprintEditorAsset;
    private TextField _textField;
    /// <summary>
    /// Raised by any change in the element tree and cleared by Update when it saves, so several
    /// edits inside one cooldown are written together.
    /// </summary>
    private bool _wasChanged;
    /// <summary>
    /// Once true, UpdateAsset does nothing and OnDisable skips its final save and reimport.
    /// OnEnable copies it from the importer's validation flag, and Reimport sets it.
    /// </summary>
    private bool _disableAssetUpdate;

    private RootBlueprintElement RootBlueprintElement
      => this._blueprintElementSaver.RootBlueprintElement;

    private static bool IsPreviewOpen
      => StageUtility.GetCurrentStage() is BlueprintPreview;

    private bool IsEditorPreviewShown
    {
      get
      {
        // Both checks are needed: a preview stage may be open while it shows a different editor,
        // and then this editor must not draw or rebuild it.
        return StageUtility.GetCurrentStage() is BlueprintPreview currentStage && currentStage.IsShowingEditor(this);
      }
    }

    private BlueprintAsset BlueprintAsset => this._blueprintEditorAsset.BlueprintAsset;

    public void OnEnable()
    {
      EditorApplication.update += this.Update;
      SceneView.duringSceneGui += this.DrawPreview;
      Undo.undoRedoEvent += this.UndoRedoEvent;
      BlueprintDiskChangeListener.BlueprintChanged += this.OnBlueprintChanged;
      this._blueprintEditorAsset = new BlueprintEditorAsset((BlueprintAsset) this.target);
      this._blueprintElementSaver = BlueprintElementSaver.Create(this.BlueprintAsset);
      // The handler only sets a flag. Saving is deferred to Update, so a burst of edits is written
      // once.
      this.RootBlueprintElement.BlueprintChanged += (_, _) => this._wasChanged = true;
      // The cast assumes the asset's importer is a BlueprintImporter, as set by its
      // ScriptedImporter attribute.
      this._blueprintImporter = (BlueprintImporter) AssetImporter.GetAtPath(AssetDatabase.GetAssetPath(this.target));
      this._disableAssetUpdate = this._blueprintImporter.DisableBlueprintValidation;
      this._cooldownStopwatch = Stopwatch.StartNew();
      // If a preview stage is already open when this inspector is enabled, it is reopened for this
      // asset without taking focus.
      if (!BlueprintEditor.IsPreviewOpen)
        return;
      this.OpenPreview(false);
    }

    public override VisualElement CreateInspectorGUI()
    {
      VisualElement parent = new VisualElement();
      Resources.Load<VisualTreeAsset>("UI/Views/Editor/BlueprintSystem/BlueprintEditor").CloneTree(parent);
      parent.Q<Button>("PreviewButton").RegisterCallback<ClickEvent>(_ => this.OpenPreview(true));
      // With validation disabled, no element tree is shown, and only the raw text foldout can edit
      // the content.
      if (!this._blueprintImporter.DisableBlueprintValidation)
        parent.Q<VisualElement>("Content").Add(this.RootBlueprintElement.CreateVisualElement());
      Toggle validationToggle = parent.Q<Toggle>("BlueprintValidationToggle");
      validationToggle.RegisterValueChangedCallback(this.UpdateBlueprintValidation);
      // Uses SetValueWithoutNotify so that syncing the toggle's initial state does not run
      // UpdateBlueprintValidation.
      validationToggle.SetValueWithoutNotify(this._blueprintImporter.DisableBlueprintValidation);
      this.InitializeEditableText(parent);
      return parent;
    }

    public void OnDisable()
    {
      EditorApplication.update -= this.Update;
      SceneView.duringSceneGui -= this.DrawPreview;
      Undo.undoRedoEvent -= this.UndoRedoEvent;
      BlueprintDiskChangeListener.BlueprintChanged -= this.OnBlueprintChanged;
      // Flushes edits that are still waiting for the cooldown, then reimports so the imported
      // asset reflects them.
      if (!this._disableAssetUpdate)
      {
        this.UpdateAsset();
        this.Reimport();
      }
      // Preview toggles are cleared only when the open preview belongs to this editor.
      if (!this.IsEditorPreviewShown)
        return;
      BlueprintPreviewToggles.Clear();
    }

    private void Update()
    {
      // Example: an edit 200 ms after the last save waits until 500 ms have passed. Any further
      // edits made in between are saved together at that point.
      if (this._cooldownStopwatch.ElapsedMilliseconds < 500L || !this._wasChanged)
        return;
      this._wasChanged = false;
      this._cooldownStopwatch.Restart();
      this.UpdateAsset();
      // The text field is null until CreateInspectorGUI has run, hence the null-conditional call.
      this._textField?.SetValueWithoutNotify(this.BlueprintAsset.Content);
      if (!this.IsEditorPreviewShown)
        return;
      // A full rebuild happens only if some element has flagged itself. Otherwise a repaint is
      // enough, because DrawPreview runs on every scene GUI pass.
      if (this.RootBlueprintElement.DoesPreviewNeedRebuild())
        this.RebuildPreview();
      SceneView.RepaintAll();
    }

    private void DrawPreview(SceneView sceneView)
    {
      if (this.RootBlueprintElement == null || !this.IsEditorPreviewShown)
        return;
      this.RootBlueprintElement.DrawPreview();
    }

    private void UndoRedoEvent(in UndoRedoInfo undo)
    {
      // Only undo or redo of records whose name starts with RedoName triggers a reimport; both
      // Save and the validation toggle use that prefix.
      if (!undo.undoName.StartsWith(BlueprintElementSaver.RedoName))
        return;
      this.Reimport();
    }

    private void OnBlueprintChanged(object sender, BlueprintAsset blueprintAsset)
    {
      if (blueprintAsset != this.BlueprintAsset)
        return;
      // Unsubscribes before reimporting, so this instance reacts to at most one disk change for
      // each OnEnable.
      BlueprintDiskChangeListener.BlueprintChanged -= this.OnBlueprintChanged;
      this._blueprintEditorAsset.SyncWithDisk();
      this.Reimport();
    }

    private void UpdateAsset()
    {
      if (this._disableAssetUpdate)
        return;
      this._blueprintElementSaver.Save();
    }

    private void OpenPreview(bool focus)
    {
      BlueprintPreview blueprintPreview = BlueprintPreview.Open(this.BlueprintAsset, this);
      if (focus)
        blueprintPreview.Focus();
      this.RebuildPreview();
    }

    private void RebuildPreview()
    {
      // The cast assumes the current stage is a BlueprintPreview. Callers reach this only after
      // checking IsEditorPreviewShown or right after opening the preview.
      BlueprintPreview currentStage = (BlueprintPreview) StageUtility.GetCurrentStage();
      currentStage.RootObject.name = this.BlueprintAsset.name;
      Transform transform = currentStage.RootObject.transform;
      // Walks the children backwards because DestroyImmediate removes each child at once and
      // shifts the indices of those after it.
      for (int index = transform.childCount - 1; index >= 0; --index)
        Object.DestroyImmediate(transform.GetChild(index).gameObject);
      // Clears the flags across the whole tree before building, so the next Update does not
      // rebuild again for the same changes.
      this.RootBlueprintElement.ClearPreviewRebuildFlag();
      this.RootBlueprintElement.BuildPreview(currentStage.RootObject);
    }

    private void UpdateBlueprintValidation(ChangeEvent<bool> evt)
    {
      if (evt.newValue == this._blueprintImporter.DisableBlueprintValidation)
        return;
      // The undo name carries RedoName so that UndoRedoEvent reimports when this toggle change is
      // undone or redone.
      Undo.RecordObject(this._blueprintImporter, $"{BlueprintElementSaver.RedoName} {this.BlueprintAsset.Path}");
      this._blueprintImporter.DisableBlueprintValidation = evt.newValue;
      EditorUtility.SetDirty(this._blueprintImporter);
      this._blueprintImporter.SaveAndReimport();
    }

    private void InitializeEditableText(VisualElement root)
    {
      Foldout foldout = root.Q<Foldout>("BlueprintEditableText");
      this._textField = foldout.Q<TextField>();
      this._textField.value = this.BlueprintAsset.Content;
      this._textField.RegisterCallback<FocusOutEvent>(_ =>
      {
        // Raw text is committed only when the field loses focus, and only if it differs from the
        // asset's current content.
        if (this._textField.value != this.BlueprintAsset.Content)
        {
          this._blueprintElementSaver.Save(this._textField.value);
          this.Reimport();
        }
      });
      foldout.Setup("BlueprintEditor_editableText", false);
    }

    private void Reimport()
    {
      string assetPath = AssetDatabase.GetAssetPath(this.BlueprintAsset);
      // Skips the import when the asset no longer exists at its path, for example after deletion.
      if (!AssetDatabase.AssetPathExists(assetPath))
        return;
      // Set before importing, so no later save from this editor instance can overwrite the freshly
      // imported content.
      this._disableAssetUpdate = true;
      AssetDatabase.ImportAsset(assetPath);
    }
  }
}
