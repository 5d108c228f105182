/*
 * A named, immutable set of component specs and child blueprints; the constructor snapshots both
 * sequences and binds each spec back to this blueprint.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Timberborn.BlueprintSystem
{
  public class Blueprint
  {
    public Blueprint(string name, IEnumerable<ComponentSpec> specs, IEnumerable<Blueprint> children)
    {
      Name = name;
      Specs = specs.ToImmutableArray();
      Children = children.ToImmutableArray();
      foreach (ComponentSpec spec in Specs)
      {
        spec.SetBlueprint(this);
      }
    }

    public string Name { get; }

    public ImmutableArray<ComponentSpec> Specs { get; }

    public ImmutableArray<Blueprint> Children { get; }

    /// <summary>
    /// Gives the first spec that is an instance of the type, subclasses included, or null when none
    /// is.
    /// </summary>
    public ComponentSpec GetSpec(Type type) => Specs.FirstOrDefault(type.IsInstanceOfType);
  }
}
