/*
 * Keeps a BlueprintAsset's Content and its file on disk in step in both directions. SaveOnDisk
 * writes Content to the file whenever the asset is validated or SetContentAndSave is called.
 * SyncWithDisk loads the file into the asset and marks it dirty. Both do nothing in play mode,
 * when the asset has no path, or when the file is missing. Both also skip when disk and asset
 * already match.
 */
using System.Collections.Generic;
using System.IO;
using UnityEditor;

namespace Timberborn.BlueprintSystem.Editor
{
  internal class BlueprintEditorAsset
  {
    /// <summary>
    /// Static and shared by every instance, so a second write to the same path cannot start while
    /// one is in progress.
    /// </summary>
    private static readonly HashSet<string> WriteInProgress = new HashSet<string>();

    public BlueprintAsset BlueprintAsset { get; }

    public BlueprintEditorAsset(BlueprintAsset blueprintAsset)
    {
      this.BlueprintAsset = blueprintAsset;
      this.BlueprintAsset.OnValidated += (_, _) => this.SaveOnDisk();
    }

    public void SyncWithDisk()
    {
      if (EditorApplication.isPlayingOrWillChangePlaymode)
        return;
      string assetPath = AssetDatabase.GetAssetPath(this.BlueprintAsset);
      if (string.IsNullOrEmpty(assetPath) || !File.Exists(assetPath))
        return;
      string diskContent = File.ReadAllText(assetPath);
      if (diskContent == this.BlueprintAsset.Content)
        return;
      this.BlueprintAsset.SetContent(diskContent);
      EditorUtility.SetDirty(this.BlueprintAsset);
    }

    public void SetContentAndSave(string content)
    {
      this.BlueprintAsset.SetContent(content);
      this.SaveOnDisk();
    }

    public void SaveOnDisk()
    {
      if (EditorApplication.isPlayingOrWillChangePlaymode)
        return;
      string assetPath = AssetDatabase.GetAssetPath(this.BlueprintAsset);
      // The file is read first so that identical content is never rewritten.
      if (string.IsNullOrEmpty(assetPath) || !File.Exists(assetPath) || BlueprintEditorAsset.WriteInProgress.Contains(assetPath) || File.ReadAllText(assetPath) == this.BlueprintAsset.Content)
        return;
      BlueprintEditorAsset.WriteInProgress.Add(assetPath);
      try
      {
        File.WriteAllText(assetPath, this.BlueprintAsset.Content);
      }
      finally
      {
        // Removal happens in finally, so a failed write does not leave the path blocked for later
        // saves.
        BlueprintEditorAsset.WriteInProgress.Remove(assetPath);
      }
    }
  }
}
