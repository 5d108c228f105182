using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Object = UnityEngine.Object;

namespace Timberborn.AssetSystem
{
  /// <summary>
  /// Loads through the providers in order; where several have an asset, the last one's wins.
  /// </summary>
  public class AssetLoader : IAssetLoader
  {
    private readonly ImmutableArray<IAssetProvider> _providers;

    public AssetLoader(IEnumerable<IAssetProvider> providers)
    {
      _providers = providers.ToImmutableArray();
    }

    public T LoadSafe<T>(string path) where T : Object => _providers.Select(provider => provider.Load<T>(path)).LastOrDefault(asset => asset);

    public IEnumerable<T> LoadAll<T>(string path) where T : Object => _providers.SelectMany(provider => provider.LoadAll<T>(path));
  }
}
