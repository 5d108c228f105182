using System.Collections.Generic;
using System.Linq;
using Timberborn.AssetSystem;

namespace Timberborn.BlueprintSystem
{
  public class BlueprintFileBundleLoader
  {
    private readonly IAssetLoader _assetLoader;

    public BlueprintFileBundleLoader(IAssetLoader assetLoader)
    {
      _assetLoader = assetLoader;
    }

    public BlueprintFileBundle GetBundle(string path) => GetBundles(path).FirstOrDefault(bundle => bundle.Path == path);

    /// <summary>
    /// One bundle for each relative path at or under the root path, holding every provider's
    /// file at that path.
    /// </summary>
    public IEnumerable<BlueprintFileBundle> GetBundles(string rootPath)
    {
      return _assetLoader.LoadAll<BlueprintAsset>(rootPath)
          .GroupBy(asset => AssetPathHelper.GetRelativePath(asset.Path))
          .Select(group => new BlueprintFileBundle(group.First().Name, group.Key, group.Select(asset => asset.Content)));
    }
  }
}
