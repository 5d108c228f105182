/*
 * Contract for objects that expose related components and announce changes to them.
 */
using System;
using System.Collections.Generic;
using Timberborn.BaseComponentSystem;

namespace Timberborn.RelationSystem
{
  public interface IRelationOwner
  {
    event EventHandler RelationsChanged;

    IEnumerable<BaseComponent> GetRelations();
  }
}
