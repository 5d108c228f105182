/*
 * Pairs an asset's path with a lazily held asset; Asset reads the Lazy's value, which is produced
 * at most once.
 */
using System;
using Object = UnityEngine.Object;

namespace Timberborn.AssetSystem
{
  public class AssetRef<T> where T : Object
  {
    private readonly Lazy<T> _asset;

    public AssetRef(string path, Lazy<T> asset)
    {
      Path = path;
      _asset = asset;
    }

    public string Path { get; }

    public T Asset => _asset.Value;
  }
}
