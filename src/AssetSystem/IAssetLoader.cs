using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace Timberborn.AssetSystem
{
  /// <summary>
  /// LoadSafe gives null when no provider has the asset; LoadAll gives every provider's assets at
  /// the path or under it.
  /// </summary>
  public interface IAssetLoader
  {
    T LoadSafe<T>(string path) where T : Object;

    IEnumerable<T> LoadAll<T>(string path) where T : Object;
  }
}
