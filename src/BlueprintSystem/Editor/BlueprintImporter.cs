/*
 * Imports each *.blueprint.json file as a BlueprintAsset. It reads the text, normalizes the
 * project-relative path, and sets the asset as the main object. Files with no asset bundle name
 * are attributed to "Game". Other files take the name from the manifest of the folder under the
 * mods directory. The serialized validation flag lives on the importer and is read and written by
 * BlueprintEditor.
 */
using System;
using System.IO;
using System.Linq;
using Timberborn.AssetSystem;
using Timberborn.AssetSystem.Editor;
using Timberborn.Modding;
using Timberborn.SerializationSystem;
using UnityEditor.AssetImporters;
using UnityEngine;

namespace Timberborn.BlueprintSystem.Editor
{
  [ScriptedImporter(version: 3, ext: "blueprint.json")]
  public class BlueprintImporter : ScriptedImporter
  {
    private static readonly string BuiltInName = "Game";
    private static readonly string UnknownName = "Unknown";
    private static readonly ManifestLoader ManifestLoader = new ManifestLoader(new SerializedObjectReaderWriter(new JsonMerger()));
    [SerializeField]
    private bool _disableBlueprintValidation;

    public bool DisableBlueprintValidation
    {
      get => this._disableBlueprintValidation;
      set => this._disableBlueprintValidation = value;
    }

    public override void OnImportAsset(AssetImportContext ctx)
    {
      string content = File.ReadAllText(ctx.assetPath);
      string normalizedPath = AssetPathHelper.NormalizeAssetPath(EditorAssetService.GetRelativePath(ctx.assetPath));

      string modName = string.IsNullOrEmpty(this.assetBundleName) ? BlueprintImporter.BuiltInName : BlueprintImporter.GetModName(ctx.assetPath);
      BlueprintAsset blueprintAsset = BlueprintAsset.Create(normalizedPath, content, modName);
      ctx.AddObjectToAsset("BlueprintAsset", blueprintAsset);
      ctx.SetMainObject(blueprintAsset);
    }

    private static string GetModName(string assetPath)
    {
      // Example: for a path with segments …/<mods dir>/Foo/Blueprints/x.blueprint.json, the
      // manifest is loaded from …/<mods dir>/Foo. Its Name is used, then its Id, then the folder
      // name "Foo".
      string[] segments = Path.GetFullPath(assetPath).Split(Path.DirectorySeparatorChar, StringSplitOptions.None);
      int index = Array.IndexOf(segments, UserFolderModsProvider.ModsDirectoryName);
      if (index != -1 && segments.Length > index + 1)
      {
        // Take(index + 2) keeps every segment up to and including the folder that follows the mods
        // directory.
        string path = string.Join(Path.DirectorySeparatorChar, segments.Take(index + 2));
        ModManifest manifest;
        if (BlueprintImporter.ManifestLoader.TryLoadManifest(path, out manifest))
        {
          string modFolderName = segments[index + 1];
          return manifest.Name ?? manifest.Id ?? modFolderName;
        }
      }
      // Returned when there is no mods directory in the path, no folder after it, or no manifest
      // that can be loaded.
      return BlueprintImporter.UnknownName;
    }
  }
}
