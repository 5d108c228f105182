/*
 * Searches the asset database by the type's simple name, then keeps the assets whose relative path
 * matches; Load takes the first match, LoadAll every match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using Object = UnityEngine.Object;

namespace Timberborn.AssetSystem.Editor
{
  /// <summary>
  /// Loads the project's assets through the asset database, by the relative paths that
  /// AssetPathHelper gives.
  /// </summary>
  public class EditorAssetProvider : IAssetProvider
  {
    public T Load<T>(string path) where T : Object
    {
      return Find<T>(relativePath => relativePath == path).FirstOrDefault();
    }

    public IEnumerable<T> LoadAll<T>(string path) where T : Object
    {
      // The path is compared with one trailing slash, so "Trees" and "Trees/" both match
      // "Trees/Oak" but not "TreesBig/Oak".
      return Find<T>(relativePath => relativePath == path || relativePath.StartsWith(path.TrimEnd('/') + "/"));
    }

    private static IEnumerable<T> Find<T>(System.Func<string, bool> matches) where T : Object
    {
      // Paths that load as no asset of type T are dropped.
      return AssetDatabase.FindAssets("t:" + typeof(T).Name)
          .Select(AssetDatabase.GUIDToAssetPath)
          .Where(assetPath => matches(AssetPathHelper.GetRelativePath(assetPath)))
          .Select(AssetDatabase.LoadAssetAtPath<T>)
          .Where(asset => asset);
    }
  }
}
