using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace Timberborn.AssetSystem
{
  /// <summary>
  /// A source of assets by the relative paths AssetPathHelper gives: Load gives null when it has
  /// none, LoadAll the assets at the path or under it when it names a folder.
  /// </summary>
  public interface IAssetProvider
  {
    T Load<T>(string path) where T : Object;

    IEnumerable<T> LoadAll<T>(string path) where T : Object;
  }
}
