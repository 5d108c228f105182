/*
 * Holds the injected spec-to-prefab converters as an immutable array fixed at construction.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using UnityEngine;

namespace Timberborn.BlueprintPrefabSystem
{
  public class BlueprintPrefabConverter
  {
    /// <summary>
    /// Copied once here, so later changes to the source sequence don't reach the stored array.
    /// </summary>
    public BlueprintPrefabConverter(IEnumerable<ISpecToPrefabConverter> specToPrefabConverters) =>
      _specToPrefabConverters = specToPrefabConverters.ToImmutableArray();

    private readonly ImmutableArray<ISpecToPrefabConverter> _specToPrefabConverters;
  }
}
