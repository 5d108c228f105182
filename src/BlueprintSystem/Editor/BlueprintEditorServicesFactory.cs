/*
 * Builds the editor-side blueprint loading services without a dependency container. Each factory
 * method calls EditorAssetService.CreateAssetLoader on its own. CreateBlueprintDeserializer
 * combines an asset-reference deserializer in safe mode, an advanced deserializer with no extra
 * deserializers, a JSON reader and writer with merging, and a bundle loader.
 */
using System.Linq;
using Timberborn.AssetSystem;
using Timberborn.AssetSystem.Editor;
using Timberborn.SerializationSystem;

namespace Timberborn.BlueprintSystem.Editor
{
  public static class BlueprintEditorServicesFactory
  {
    public static BlueprintDeserializer CreateBlueprintDeserializer()
    {
      IAssetLoader assetLoader = EditorAssetService.CreateAssetLoader();
      AssetRefDeserializer assetRefDeserializer = new AssetRefDeserializer(assetLoader);
      assetRefDeserializer.EnableSafeMode();
      // An empty sequence means no additional IDeserializer implementations take part.
      AdvancedDeserializer advancedDeserializer = new AdvancedDeserializer(Enumerable.Empty<IDeserializer>());
      SerializedObjectReaderWriter objectReaderWriter = new SerializedObjectReaderWriter(new JsonMerger());
      BlueprintFileBundleLoader bundleLoader = new BlueprintFileBundleLoader(assetLoader);
      return new BlueprintDeserializer(new BasicDeserializer(assetRefDeserializer), advancedDeserializer, objectReaderWriter, bundleLoader);
    }

    public static BlueprintFileBundleLoader CreateBlueprintFileBundleLoader()
    {
      return new BlueprintFileBundleLoader(EditorAssetService.CreateAssetLoader());
    }

    public static EditorBlueprintLoader CreateEditorBlueprintLoader()
    {
      // Each call builds a fresh deserializer and bundle loader; nothing is cached here.
      return new EditorBlueprintLoader(BlueprintEditorServicesFactory.CreateBlueprintDeserializer(), BlueprintEditorServicesFactory.CreateBlueprintFileBundleLoader());
    }
  }
}
