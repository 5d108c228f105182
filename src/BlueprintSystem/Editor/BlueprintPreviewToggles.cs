/*
 * Static, label-ordered registry of preview toggles, created on first request and shared with the
 * overlay through OnEntriesChanged.
 */
using System;
using System.Collections.Generic;
using Timberborn.Common;

namespace Timberborn.BlueprintSystem.Editor;

public static class BlueprintPreviewToggles
{
  private static readonly List<BlueprintPreviewToggle> PreviewToggles = new List<BlueprintPreviewToggle>();

  public static event Action OnEntriesChanged;

  /// <summary>
  /// Returns the stored value for a label. An unknown label gets a new toggle, and the list is
  /// re-sorted and listeners are notified.
  /// </summary>
  public static bool Get(string label)
  {
    foreach (BlueprintPreviewToggle previewToggle in BlueprintPreviewToggles.PreviewToggles)
    {
      if (previewToggle.Label == label)
        return previewToggle.Value;
    }
    BlueprintPreviewToggle newToggle = BlueprintPreviewToggle.Create(label);
    BlueprintPreviewToggles.PreviewToggles.Add(newToggle);
    // Ordinal order compares code points, so "Zones" sorts before "bounds".
    BlueprintPreviewToggles.PreviewToggles.Sort((a, b) => string.Compare(a.Label, b.Label, StringComparison.Ordinal));
    // Only adding an entry notifies; looking up an existing label fires nothing.
    BlueprintPreviewToggles.OnEntriesChanged?.Invoke();
    return newToggle.Value;
  }

  public static void Clear()
  {
    BlueprintPreviewToggles.PreviewToggles.Clear();
    BlueprintPreviewToggles.OnEntriesChanged?.Invoke();
  }

  public static ReadOnlyList<BlueprintPreviewToggle> Toggles => BlueprintPreviewToggles.PreviewToggles.AsReadOnlyList();
}
