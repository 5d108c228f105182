using System;
using System.Reflection;
using Object = UnityEngine.Object;

namespace Timberborn.AssetSystem
{
  /// <summary>
  /// Makes asset references from paths, loading each asset at once; an empty path refers to
  /// nothing. An asset that can't be loaded is an error, or in safe mode a reference with its
  /// path and no asset.
  /// </summary>
  public class AssetRefDeserializer
  {
    private static readonly MethodInfo CreateMethod = typeof(AssetRefDeserializer).GetMethod(nameof(Create), BindingFlags.NonPublic | BindingFlags.Instance);
    private readonly IAssetLoader _assetLoader;
    private bool _safeMode;

    public AssetRefDeserializer(IAssetLoader assetLoader)
    {
      _assetLoader = assetLoader;
    }

    public void EnableSafeMode() => _safeMode = true;

    public object Deserialize(Type assetRefType, string path)
    {
      MethodInfo create = CreateMethod.MakeGenericMethod(assetRefType.GenericTypeArguments[0]);
      return create.Invoke(this, BindingFlags.DoNotWrapExceptions, null, new object[] { path }, null);
    }

    private AssetRef<T> Create<T>(string path) where T : Object
    {
      T asset = string.IsNullOrEmpty(path) ? null : _assetLoader.LoadSafe<T>(path);
      if (!asset && !string.IsNullOrEmpty(path) && !_safeMode)
      {
        throw new InvalidOperationException($"No {typeof(T).Name} at {path}.");
      }
      return new AssetRef<T>(path, new Lazy<T>(asset));
    }
  }
}
