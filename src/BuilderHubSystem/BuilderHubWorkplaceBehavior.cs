/*
 * Picks a construction job for a builder at the hub. It walks job priorities from highest to
 * lowest and, at each one, asks the injected providers in ascending ProviderPriority order. It
 * returns the first decision that does not release the agent, so a lower-priority job is taken
 * only when no provider offers a higher one.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Timberborn.BehaviorSystem;
using Timberborn.Buildings;
using Timberborn.EntitySystem;
using Timberborn.Navigation;
using Timberborn.PrioritySystem;
using Timberborn.WorkSystem;

namespace Timberborn.BuilderHubSystem
{
  public class BuilderHubWorkplaceBehavior : WorkplaceBehavior, IInitializableEntity
  {
    /// <summary>
    /// Sorted ascending, so a provider with ProviderPriority 1 is asked before one with 2; OrderBy
    /// is stable, keeping injection order for ties.
    /// </summary>
    private readonly ImmutableArray<IBuilderJobProvider> _providers;
    private Accessible _accessible;

    public BuilderHubWorkplaceBehavior(IEnumerable<IBuilderJobProvider> builderJobProviders)
    {
      this._providers = builderJobProviders.OrderBy(provider => provider.ProviderPriority).ToImmutableArray();
    }

    public void InitializeEntity()
    {
      // Must run before Decide, which passes this as the path start to every provider.
      this._accessible = this.GetComponent<BuildingAccessible>().Accessible;
    }

    public override Decision Decide(BehaviorAgent agent)
    {
      // Higher priorities first; within a priority, the providers in their sorted order.
      foreach (Priority priority in Enum.GetValues<Priority>().OrderByDescending(priority => priority))
      {
        foreach (IBuilderJobProvider provider in this._providers)
        {
          // Only the decision is used here; the returned Behavior is discarded.
          Decision decision = provider.GetJob(this._accessible, agent, priority).decision;
          if (!decision.ShouldReleaseNow)
            return decision;
        }
      }
      // Reached when no provider offered work at any priority, so the agent is released.
      return Decision.ReleaseNow();
    }
  }
}
