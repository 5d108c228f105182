using System.Collections.Generic;
using System.Collections.Immutable;
using Timberborn.AssetSystem;

namespace Timberborn.BlueprintSystem
{
  /// <summary>
  /// The files of one blueprint, e.g. a game file and mod files changing it, merged in order.
  /// </summary>
  public class BlueprintFileBundle
  {
    public BlueprintFileBundle(string name, string path, IEnumerable<string> jsons)
    {
      Name = name;
      Path = path;
      Jsons = jsons.ToImmutableArray();
    }

    public string Name { get; }

    public string Path { get; }

    public ImmutableArray<string> Jsons { get; }

    public static BlueprintFileBundle CreateSingle(BlueprintAsset blueprintAsset)
    {
      return new(blueprintAsset.Name, AssetPathHelper.GetRelativePath(blueprintAsset.Path), new[] { blueprintAsset.Content });
    }
  }
}
