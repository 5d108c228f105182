/*
 * On each editor script load, compares the active build profile's name with the last one stored in
 * EditorPrefs. When they differ, it force-reimports every BlueprintAsset under
 * Assets/Editor/Resources/ and then stores the new name.
 */
using System.Linq;
using UnityEditor;
using UnityEditor.Build.Profile;
using UnityEngine;

namespace Timberborn.BlueprintSystem.Editor;

internal static class EditorBlueprintsReimporter
{
  private static readonly string BuildProfileKey = "Timberborn.BuildProfile";

  [InitializeOnLoadMethod]
  public static void ReimportIfStale()
  {
    // No active profile counts as an empty name, so with no profile and nothing stored, nothing is
    // reimported.
    string name = BuildProfile.GetActiveBuildProfile()?.name ?? string.Empty;
    string storedName = EditorPrefs.GetString(EditorBlueprintsReimporter.BuildProfileKey, string.Empty);
    if (name == storedName)
      return;
    EditorBlueprintsReimporter.Reimport();
    // The name is stored only after the reimport, so a failed run tries again on the next load.
    EditorPrefs.SetString(EditorBlueprintsReimporter.BuildProfileKey, name);
  }

  private static void Reimport()
  {
    foreach (string assetPath in AssetDatabase.FindAssets("t:BlueprintAsset").Select(AssetDatabase.GUIDToAssetPath).Where(path => path.StartsWith("Assets/Editor/Resources/")))
      AssetDatabase.ImportAsset(assetPath, ImportAssetOptions.ForceUpdate);
    AssetDatabase.Refresh();
  }
}
