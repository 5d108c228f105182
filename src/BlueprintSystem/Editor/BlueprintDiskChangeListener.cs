/*
 * Raises BlueprintChanged, with a null sender, for each imported asset whose path ends in the
 * blueprint extension and loads as a BlueprintAsset. Deleted and moved paths are ignored.
 */
using System;
using Timberborn.BlueprintSystem;
using UnityEditor;

namespace Timberborn.BlueprintSystem.Editor;

internal class BlueprintDiskChangeListener : AssetPostprocessor
{
  public static event EventHandler<BlueprintAsset> BlueprintChanged;

  private static void OnPostprocessAllAssets(
    string[] imported,
    string[] deleted,
    string[] moved,
    string[] movedFrom)
  {
    foreach (string path in imported)
    {
      if (path.EndsWith(BlueprintAsset.FullExtension))
      {
        BlueprintAsset asset = AssetDatabase.LoadAssetAtPath<BlueprintAsset>(path);
        if (asset != null)
        {
          BlueprintDiskChangeListener.BlueprintChanged?.Invoke(null, asset);
        }
      }
    }
  }
}
