/*
 * A component spec that carries two strings: a spec name and its content.
 */
using System;

namespace Timberborn.BlueprintSystem
{
  [Serializable]
  public record NonExistingSpec : ComponentSpec
  {
    public string SpecName { get; init; }

    public string Content { get; init; }
  }
}
