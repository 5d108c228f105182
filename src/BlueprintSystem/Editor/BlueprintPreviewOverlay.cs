/*
 * Scene-view overlay that shows the shared preview toggles as checkboxes and rebuilds them
 * whenever BlueprintPreviewToggles reports a change. Each checkbox writes back through its
 * toggle's Value, which persists the choice.
 */
using UnityEditor;
using UnityEditor.Overlays;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor;

public class BlueprintPreviewOverlay : Overlay
{
  private VisualElement _root;
  private VisualElement _toggleContainer;
  private Stage _currentStage;

  /// <summary>
  /// Subscribes here, once however often the content is recreated, and unsubscribes in
  /// OnWillBeDestroyed; both must stay paired or a destroyed overlay keeps rebuilding.
  /// </summary>
  public override VisualElement CreatePanelContent()
  {
    _root = new VisualElement();
    // The UXML must contain an element named "Content"; the toggles are placed in it.
    VisualTreeAsset visualTreeAsset = Resources.Load<VisualTreeAsset>("UI/Views/Editor/BlueprintSystem/BlueprintPreviewOverlay");
    visualTreeAsset.CloneTree(_root);
    _toggleContainer = _root.Q<VisualElement>("Content");
    BlueprintPreviewToggles.OnEntriesChanged -= RebuildToggles;
    BlueprintPreviewToggles.OnEntriesChanged += RebuildToggles;
    return _root;
  }

  public override void OnWillBeDestroyed()
  {
    BlueprintPreviewToggles.OnEntriesChanged -= RebuildToggles;
    base.OnWillBeDestroyed();
  }

  private void RebuildToggles()
  {
    // Clearing first keeps the list from doubling on each rebuild; _toggleContainer is set only
    // once CreatePanelContent has run.
    _toggleContainer.Clear();
    foreach (BlueprintPreviewToggle previewToggle in BlueprintPreviewToggles.Toggles)
    {
      Toggle toggle = new Toggle(previewToggle.Label)
      {
        value = previewToggle.Value
      };
      // Each closure captures its own loop toggle, so each checkbox updates only its own entry.
      toggle.RegisterValueChangedCallback(evt => previewToggle.Value = evt.newValue);
      _toggleContainer.Add(toggle);
    }
  }
}
