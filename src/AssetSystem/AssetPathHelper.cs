using System;

namespace Timberborn.AssetSystem
{
  public static class AssetPathHelper
  {
    private static readonly string ResourcesFolder = "/Resources/";
    private static readonly string AssetsFolder = "Assets/";

    /// <summary>
    /// The path the asset loader takes: the part after the last Resources folder, without the
    /// extension. A path outside any Resources folder loses only its leading Assets folder and
    /// its extension.
    /// </summary>
    public static string GetRelativePath(string path)
    {
      path = NormalizeAssetPath(path);
      int resources = ("/" + path).LastIndexOf(ResourcesFolder, StringComparison.Ordinal);
      if (resources >= 0)
      {
        path = path[(resources + ResourcesFolder.Length - 1)..];
      }
      else if (path.StartsWith(AssetsFolder, StringComparison.OrdinalIgnoreCase))
      {
        path = path[AssetsFolder.Length..];
      }
      int extension = path.LastIndexOf('.');
      return extension > path.LastIndexOf('/') ? path[..extension] : path;
    }

    public static string NormalizeAssetPath(string path) => path.Replace('\\', '/');
  }
}
