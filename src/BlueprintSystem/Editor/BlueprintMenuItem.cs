/*
 * Adds an Assets/Create/Blueprint menu entry. It writes a "{}" file at a unique path in the
 * selected folder, or in the folder of the selected file, or in Assets. It then imports, selects
 * and pings the new asset.
 */
using System.IO;
using UnityEditor;

namespace Timberborn.BlueprintSystem.Editor
{
  internal static class BlueprintMenuItem
  {
    [MenuItem("Assets/Create/Blueprint")]
    private static void CreateBlueprint()
    {
      string uniqueBlueprintPath = BlueprintMenuItem.GetUniqueBlueprintPath("NewBlueprint");
      File.WriteAllText(uniqueBlueprintPath, "{}");
      AssetDatabase.ImportAsset(uniqueBlueprintPath);
      BlueprintAsset asset = AssetDatabase.LoadAssetAtPath<BlueprintAsset>(uniqueBlueprintPath);
      Selection.activeObject = asset;
      EditorGUIUtility.PingObject(asset);
    }

    private static string GetUniqueBlueprintPath(string name)
    {
      string selectedPathOrRoot = BlueprintMenuItem.GetSelectedPathOrRoot();
      string path = Path.Combine(selectedPathOrRoot, name + BlueprintAsset.FullExtension);
      int suffixNumber = 1;
      while (File.Exists(path))
        path = Path.Combine(selectedPathOrRoot, string.Format("{0} ({1}){2}", name, suffixNumber++, BlueprintAsset.FullExtension));
      return path;
    }

    private static string GetSelectedPathOrRoot()
    {
      if (Selection.activeObject != null)
      {
        string assetPath = AssetDatabase.GetAssetPath(Selection.activeObject);
        if (!string.IsNullOrEmpty(assetPath))
          return !File.Exists(assetPath) ? assetPath : Path.GetDirectoryName(assetPath);
      }
      return "Assets";
    }
  }
}
