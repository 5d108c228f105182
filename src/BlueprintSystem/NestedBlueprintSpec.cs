/*
 * A component spec that names another blueprint by its path and adds a modification string. Its
 * key constants are taken from the property names.
 */
using System;

namespace Timberborn.BlueprintSystem
{
  [Serializable]
  public record NestedBlueprintSpec : ComponentSpec
  {
    public const string BlueprintPathKey = nameof(BlueprintPath);
    public const string ModificationKey = nameof(Modification);

    public string BlueprintPath { get; init; }

    public string Modification { get; init; }
  }
}
