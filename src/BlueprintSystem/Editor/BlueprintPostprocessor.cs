/*
 * Reimports every moved asset that loads as a BlueprintAsset, so the importer recomputes the
 * stored path and mod name.
 */
using UnityEditor;

namespace Timberborn.BlueprintSystem.Editor
{
  internal class BlueprintPostprocessor : AssetPostprocessor
  {
    private static void OnPostprocessAllAssets(
      string[] importedAssets,
      string[] deletedAssets,
      string[] movedAssets,
      string[] movedFromAssetPaths)
    {
      foreach (string movedAsset in movedAssets)
      {
        if (movedAsset.EndsWith(BlueprintAsset.FullExtension) && AssetDatabase.LoadAssetAtPath<BlueprintAsset>(movedAsset) != null)
          AssetDatabase.ImportAsset(movedAsset);
      }
    }
  }
}
