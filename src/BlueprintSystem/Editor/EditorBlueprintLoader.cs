/*
 * Turns file bundles from the bundle loader into blueprints through the deserializer.
 */
using System;
using System.Collections.Generic;

namespace Timberborn.BlueprintSystem.Editor;

public class EditorBlueprintLoader
{
  private readonly BlueprintDeserializer _blueprintDeserializer;
  private readonly BlueprintFileBundleLoader _blueprintFileBundleLoader;

  public EditorBlueprintLoader(
    BlueprintDeserializer blueprintDeserializer,
    BlueprintFileBundleLoader blueprintFileBundleLoader)
  {
    this._blueprintDeserializer = blueprintDeserializer;
    this._blueprintFileBundleLoader = blueprintFileBundleLoader;
  }

  public Blueprint Load(string blueprintPath)
  {
    // A path with no bundle throws ArgumentException instead of returning null.
    BlueprintFileBundle bundle = this._blueprintFileBundleLoader.GetBundle(blueprintPath);
    if (bundle == null)
      throw new ArgumentException("Blueprint file not found at path: " + blueprintPath);
    return this._blueprintDeserializer.DeserializeUnsafe(bundle);
  }

  /// <summary>
  /// A lazy iterator: no bundle is read until enumeration, each enumeration reads again, and null
  /// deserializations are skipped.
  /// </summary>
  public IEnumerable<Blueprint> LoadAll(string rootPath)
  {
    foreach (BlueprintFileBundle bundle in this._blueprintFileBundleLoader.GetBundles(rootPath))
    {
      Blueprint blueprint = this._blueprintDeserializer.DeserializeUnsafe(bundle);
      if (blueprint != null)
        yield return blueprint;
    }
  }
}
