/*
 * Tests how blueprint JSON becomes typed specs, covering unknown and broken specs, child
 * blueprints, nested blueprint references merged with their changes, JSON diff and merge, enum
 * names, mod manifests, asset relative paths and asset references. Most tests pass JSON text to
 * Read. Read wires a BlueprintDeserializer to the shared ReaderWriter and to a
 * BlueprintFileBundleLoader over _loader. _loader serves assets from the _assets dictionary, so a
 * test that adds an entry to _assets before calling Read makes that asset visible to the
 * deserializer. xUnit builds a new instance for each test, so _assets starts empty every time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Timberborn.AssetSystem;
using Timberborn.BlockSystem;
using Timberborn.BlueprintSystem;
using Timberborn.Coordinates;
using Timberborn.Forestry;
using Timberborn.Modding;
using Timberborn.SerializationSystem;
using Timberborn.UnityEngineSpecs;
using Timberborn.WaterBuildings;
using Timberborn.ZiplineSystem;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
  /// <summary>
  /// A spec with two asset references, used only by the asset reference test. The JSON names it by
  /// its type name.
  /// </summary>
  public record TestIconSpec : ComponentSpec
  {
    public AssetRef<ScriptableObject> Icon { get; init; }

    public AssetRef<ScriptableObject> Badge { get; init; }
  }

  public class BlueprintSystemTests
  {
    /// <summary>
    /// Shared by Read and by the manifest test. Holds no per-test data.
    /// </summary>
    private static readonly SerializedObjectReaderWriter ReaderWriter = new(new JsonMerger());
    private static readonly JsonDiffer Differ = new();
    /// <summary>
    /// MemoryAssetProvider keeps this same dictionary, so assets added after construction are still
    /// found through _loader.
    /// </summary>
    private readonly Dictionary<string, Object> _assets = new();
    private readonly AssetLoader _loader;

    public BlueprintSystemTests() => _loader = new AssetLoader(new[] { new MemoryAssetProvider(_assets) });

    [Fact]
    public void FileReadsAsTypedSpecsUnknownSpecAndChildren()
    {
      // Specs are indexed in file order: the tree spec is 0, the block spec is 1 and FutureSpec is
      // 2. "Children" is not counted as a spec. The empty second block `{}` still yields a default
      // BlockSpec.
      Blueprint blueprint = Read("""
        { "TreeCuttingRadiusSpec": { "Radius": 2.5 },
          "BlockObjectSpec": { "Size": { "x": 2, "y": 1, "z": 1 }, "BaseZ": 1,
            "Blocks": [ { "Occupations": "Floor, Top", "MatterBelow": "Ground" }, {} ],
            "Entrance": { "HasEntrance": true, "Coordinates": { "x": 1, "y": -1, "z": 0 } } },
          "FutureSpec": { "Level": [ 1, 2 ] },
          "Children": { "Roof": { "TransformSpec": { "Position": { "x": 0, "y": 2, "z": 0 } } } } }
        """);

      TreeCuttingRadiusSpec tree = Assert.IsType<TreeCuttingRadiusSpec>(blueprint.Specs[0]);
      Assert.Equal(2.5f, tree.Radius);
      // GetSpec reaches a sibling spec of the same blueprint from any of its specs.
      BlockObjectSpec block = tree.GetSpec<BlockObjectSpec>();
      // Blocks has length 2 because the empty object still counts as an element.
      Assert.Equal((new Vector3Int(2, 1, 1), 1, 2), (block.Size, block.BaseZ, block.Blocks.Length));
      Assert.Equal(new BlockSpec { Occupations = BlockOccupations.Floor | BlockOccupations.Top, MatterBelow = MatterBelow.Ground }, block.Blocks[0]);
      Assert.Equal(new EntranceBlockSpec { HasEntrance = true, Coordinates = new Vector3Int(1, -1, 0) }, block.Entrance);
      // FutureSpec has no matching type, so it is kept with its name and raw JSON instead of
      // failing.
      NonExistingSpec unknown = Assert.IsType<NonExistingSpec>(blueprint.Specs[2]);
      Assert.Equal("FutureSpec", unknown.SpecName);
      AssertJson("""{ "Level": [ 1, 2 ] }""", unknown.Content);
      Blueprint roof = Assert.Single(blueprint.Children);
      Assert.Equal("Roof", roof.Name);
      Assert.Equal(new TransformSpec { Position = new Vector3(0, 2, 0) }, Assert.Single(roof.Specs));
    }

    [Fact]
    public void SerializedValuesWrittenAsJsonReadBackTheSame()
    {
      SerializedObject root = new();
      root.Set(nameof(CapsuleColliderSpec), new SerializedObject(new Dictionary<string, object>
      {
        ["Center"] = PrimitiveTypeSerialization.Serialize(new Vector3(0.5f, 1, -2)),
        ["Radius"] = PrimitiveTypeSerialization.Serialize(0.1f),
        ["Axis"] = PrimitiveTypeSerialization.Serialize(Axis.Z)
      }));
      SerializedObject block = new(new Dictionary<string, object> { ["Occupations"] = PrimitiveTypeSerialization.Serialize(BlockOccupations.All) });
      root.Set(nameof(BlockObjectSpec), new SerializedObject(new Dictionary<string, object> { ["Blocks"] = new object[] { block } }));
      // The unknown spec is built from JSON text and must pass through the write and read round
      // trip unchanged.
      root.Set("FutureSpec", ReaderWriter.ReadJson("""{ "Level": [ 1, 2 ] }"""));
      string json = ReaderWriter.WriteJson(root);

      Assert.Contains("\"Axis\": \"Z\"", json);
      Blueprint blueprint = Read(json);
      Assert.Equal(new CapsuleColliderSpec { Center = new Vector3(0.5f, 1, -2), Radius = 0.1f, Axis = Axis.Z }, blueprint.Specs[0]);
      Assert.Equal(BlockOccupations.All, ((BlockObjectSpec) blueprint.Specs[1]).Blocks.Single().Occupations);
      AssertJson("""{ "Level": [ 1, 2 ] }""", ((NonExistingSpec) blueprint.Specs[2]).Content);
    }

    [Fact]
    public void NestedChildReadsAsReferencedBlueprintMergedWithItsChanges()
    {
      string towerPath = "Assets/Game/Resources/Buildings/Tower.blueprint.json";
      // The relative key is the path that AssetPathHelper derives from the asset path, as the path
      // test below shows for the same input.
      _assets["Buildings/Tower.blueprint"] = BlueprintAsset.Create(towerPath, """
        { "ZiplineTowerSpec": { "CableAnchorPoint": { "x": 0, "y": 3, "z": 0 } },
          "BlockObjectSpec": { "Size": { "x": 1, "y": 1, "z": 4 } } }
        """, "Game");
      // The Modification is merged over the referenced file. BaseZ 2 is added, and Size and the
      // zipline anchor come from Tower.
      Blueprint blueprint = Read("""
        { "Children": { "Tower#Nested": { "BlueprintPath": "Buildings/Tower.blueprint",
                                          "Modification": { "BlockObjectSpec": { "BaseZ": 2 } } } } }
        """);

      Blueprint tower = Assert.Single(blueprint.Children);
      // The child keeps its key exactly as written, suffix included.
      Assert.Equal("Tower" + JsonKeywords.Nested, tower.Name);
      BlockObjectSpec block = (BlockObjectSpec) tower.GetSpec(typeof(BlockObjectSpec));
      Assert.Equal((new Vector3Int(1, 1, 4), 2), (block.Size, block.BaseZ));
      Assert.Equal(new Vector3(0, 3, 0), block.GetSpec<ZiplineTowerSpec>().CableAnchorPoint);
      // The merged blueprint also carries a NestedBlueprintSpec recording where it came from.
      Assert.Equal("Buildings/Tower.blueprint", block.GetSpec<NestedBlueprintSpec>().BlueprintPath);

      BlueprintFileBundle bundle = new BlueprintFileBundleLoader(_loader).GetBundle("Buildings/Tower.blueprint");
      // Merges the bundle's JSON layers into the text the diff starts from.
      string original = new JsonMerger().Merge(bundle.Jsons.Select(JObject.Parse)).ToString();
      JObject edited = JObject.Parse(original);
      edited["ZiplineTowerSpec"]["CableAnchorPoint"]["y"] = 5;
      // Only the changed leaf appears in the diff. Unchanged siblings x and z are left out.
      AssertJson("""{ "ZiplineTowerSpec": { "CableAnchorPoint": { "y": 5 } } }""", Differ.GenerateDiffJson(original, edited.ToString()));
      // Identical inputs give an empty string, not "{}", so it is checked with Assert.Equal rather
      // than AssertJson.
      Assert.Equal("", Differ.GenerateDiffJson(original, original));
    }

    [Fact]
    public void NestedChildOfMissingFileKeepsItsChangesAsText()
    {
      // Read is unsafe here, yet a missing referenced file does not throw. The child holds only
      // the NestedBlueprintSpec with its modification kept as JSON text.
      Blueprint blueprint = Read("""
        { "Children": { "Gate#Nested": { "BlueprintPath": "Missing/Gate.blueprint", "Modification": { "BaseZ": 1 } } } }
        """);

      NestedBlueprintSpec spec = Assert.IsType<NestedBlueprintSpec>(Assert.Single(Assert.Single(blueprint.Children).Specs));
      Assert.Equal("Missing/Gate.blueprint", spec.BlueprintPath);
      AssertJson("""{ "BaseZ": 1 }""", spec.Modification);
    }

    [Fact]
    public void MergeNestsObjectsAndDiffMergedOntoOriginalGivesModified()
    {
      string original = """{ "A": { "x": 1, "y": 2 }, "B": true, "L": [ 1, 2 ], "N": 1 }""";
      string modified = """{ "A": { "x": 1, "y": 4 }, "L": [ 3 ], "N": 1.0, "C": "new" }""";

      string diff = Differ.GenerateDiffJson(original, modified);
      // A removed key B becomes null. Only y changes inside A. Arrays are replaced whole. N is
      // absent because 1 and 1.0 compare equal.
      AssertJson("""{ "B": null, "A": { "y": 4 }, "L": [ 3 ], "C": "new" }""", diff);
      // Merging the diff onto the original removes B through the null, keeps x by merging A,
      // replaces L, and keeps the original N of 1.
      JObject merged = new JsonMerger().Merge(new[] { JObject.Parse(original), JObject.Parse(diff) });
      AssertJson("""{ "A": { "x": 1, "y": 4 }, "L": [ 3 ], "N": 1, "C": "new" }""", merged.ToString());
      // An empty diff against modified confirms the merge reproduces it, with 1.0 and 1 treated as
      // the same.
      Assert.Equal("", Differ.GenerateDiffJson(modified, merged.ToString()));
    }

    [Fact]
    public void BrokenSpecIsKeptRawWhenSafeAndThrowsWhenUnsafe()
    {
      // "wide" cannot be read as a float Radius. WaterOutputSpec is valid.
      string json = """
        { "TreeCuttingRadiusSpec": { "Radius": "wide" }, "WaterOutputSpec": { "WaterCoordinates": { "x": 1, "y": 2, "z": 3 } } }
        """;

      // In safe mode the broken spec is kept raw, the valid one still reads, and an error naming
      // the spec is logged. In unsafe mode the same JSON throws.
      Blueprint blueprint = Read(json, safe: true);
      NonExistingSpec broken = Assert.IsType<NonExistingSpec>(blueprint.Specs[0]);
      Assert.Equal("TreeCuttingRadiusSpec", broken.SpecName);
      AssertJson("""{ "Radius": "wide" }""", broken.Content);
      Assert.Equal(new Vector3Int(1, 2, 3), ((WaterOutputSpec) blueprint.Specs[1]).WaterCoordinates);
      Assert.Contains(Debug.Logged, message => message.StartsWith("Error") && message.Contains("TreeCuttingRadiusSpec"));
      Assert.Throws<InvalidDataException>(() => Read(json));
    }

    [Theory]
    [InlineData("Y", true)]
    [InlineData("W", false)]
    [InlineData("y", false)]
    public void EnumsReadByName(string axis, bool known)
    {
      // Enum values must match a member name exactly: lowercase "y" fails just as the unknown "W"
      // does.
      string json = $$"""{ "CapsuleColliderSpec": { "Axis": "{{axis}}" } }""";
      if (known)
        Assert.Equal(Axis.Y, ((CapsuleColliderSpec) Read(json).Specs.Single()).Axis);
      else
        Assert.Throws<InvalidDataException>(() => Read(json));
    }

    [Fact]
    public void ModFolderManifestGivesNameElseIdAndNoneWithoutManifest()
    {
      // A unique temp root keeps runs apart. The mods folder sits under it using the provider's
      // directory name.
      string mods = Path.Combine(Path.GetTempPath(), "manifests-" + Guid.NewGuid(), UserFolderModsProvider.ModsDirectoryName);
      ManifestLoader loader = new(ReaderWriter);
      try
      {
        // One manifest has a Name and the other only an Id, to cover the Name-else-Id fallback.
        foreach ((string folder, string manifest) in new[] { ("Named", """{ "Name": "Paths", "Id": "paths" }"""), ("Unnamed", """{ "Id": "bridges" }""") })
        {
          Directory.CreateDirectory(Path.Combine(mods, folder));
          File.WriteAllText(Path.Combine(mods, folder, "manifest.json"), manifest);
        }

        Assert.True(loader.TryLoadManifest(Path.Combine(mods, "Named"), out ModManifest named));
        Assert.Equal("Paths", named.Name ?? named.Id);
        Assert.True(loader.TryLoadManifest(Path.Combine(mods, "Unnamed"), out ModManifest unnamed));
        Assert.Equal("bridges", unnamed.Name ?? unnamed.Id);
        // The temp root has no manifest.json, so loading fails without throwing.
        Assert.False(loader.TryLoadManifest(Path.GetDirectoryName(mods), out _));
      }
      finally
      {
        // Deletes the whole temp root recursively, even when an assertion failed.
        Directory.Delete(Path.GetDirectoryName(mods), true);
      }
    }

    /// <summary>
    /// The cases show the path is taken after the last "Resources/" segment, backslashes become
    /// "/", only the final extension is dropped, and without a Resources folder the leading
    /// "Assets/" is removed.
    /// </summary>
    [Theory]
    [InlineData("Assets/Game/Resources/Buildings/House.blueprint.json", "Buildings/House.blueprint")]
    [InlineData("Assets/Mod/Resources/Old/Resources/Icons/Bell.png", "Icons/Bell")]
    [InlineData(@"Assets\Resources\UI\Icon.png", "UI/Icon")]
    [InlineData("Assets/Textures/Wood.png", "Textures/Wood")]
    public void RelativePathIsThePathTheLoaderTakes(string assetPath, string relativePath)
    {
      Assert.Equal(relativePath, AssetPathHelper.GetRelativePath(assetPath));
    }

    [Fact]
    public void AssetReferencesLoadThroughLoaderAndSafeModeKeepsMissingOnes()
    {
      ScriptableObject icon = ScriptableObject.CreateInstance<ScriptableObject>();
      _assets["UI/Icon"] = icon;
      string json = """{ "TestIconSpec": { "Icon": "UI/Icon", "Badge": "UI/Gone" } }""";

      // Badge points at a missing asset, so default mode throws.
      Assert.Throws<InvalidDataException>(() => Read(json));
      // Asset safe mode alone is enough: DeserializeUnsafe still runs, but the missing reference
      // keeps its path with a null asset.
      TestIconSpec spec = (TestIconSpec) Read(json, safeAssets: true).Specs.Single();
      Assert.Same(icon, spec.Icon.Asset);
      Assert.Equal("UI/Gone", spec.Badge.Path);
      Assert.Null((object) spec.Badge.Asset);
    }

    /// <summary>
    /// Builds a fresh deserializer per call. safe chooses DeserializeSafe over DeserializeUnsafe,
    /// and safeAssets separately puts the asset reference reader in safe mode. The
    /// AdvancedDeserializer gets no custom deserializers.
    /// </summary>
    private Blueprint Read(string json, bool safe = false, bool safeAssets = false)
    {
      AssetRefDeserializer assetRefDeserializer = new(_loader);
      if (safeAssets)
        assetRefDeserializer.EnableSafeMode();
      BlueprintDeserializer deserializer = new(new BasicDeserializer(assetRefDeserializer), new AdvancedDeserializer(Enumerable.Empty<IDeserializer>()),
                                               ReaderWriter, new BlueprintFileBundleLoader(_loader));
      // A bundle with a single JSON layer.
      BlueprintFileBundle bundle = new("Test", "Test", new[] { json });
      return safe ? deserializer.DeserializeSafe(bundle) : deserializer.DeserializeUnsafe(bundle);
    }

    /// <summary>
    /// DeepEquals ignores key order and formatting, and actual is shown on failure. Both strings
    /// must parse as JSON objects.
    /// </summary>
    private static void AssertJson(string expected, string actual) => Assert.True(JToken.DeepEquals(JObject.Parse(expected), JObject.Parse(actual)), actual);

    private class MemoryAssetProvider : IAssetProvider
    {
      private readonly Dictionary<string, Object> _assets;

      public MemoryAssetProvider(Dictionary<string, Object> assets) => _assets = assets;

      /// <summary>
      /// Returns null when the key is absent or the asset is not a T.
      /// </summary>
      public T Load<T>(string path) where T : Object => _assets.GetValueOrDefault(path) as T;

      /// <summary>
      /// Matches the exact key or keys under it as a folder. Appending "/" keeps "UI/Icon" from
      /// matching "UI/Icons".
      /// </summary>
      public IEnumerable<T> LoadAll<T>(string path) where T : Object => _assets.Where(pair => pair.Key == path || pair.Key.StartsWith(path + "/")).Select(pair => pair.Value).OfType<T>();
    }
  }
}
