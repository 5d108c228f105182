/*
 * Supplies construction-site jobs for a given priority by trying the registry's jobs in turn and
 * returning the first that accepts the agent.
 */
using Timberborn.BehaviorSystem;
using Timberborn.ConstructionSites;
using Timberborn.Navigation;
using Timberborn.PrioritySystem;

namespace Timberborn.BuilderHubSystem
{
  internal class BuildingJobProvider : IBuilderJobProvider
  {
    private readonly ConstructionRegistry _constructionRegistry;

    /// <summary>
    /// With value 1, the hub asks this provider before any with a larger value.
    /// </summary>
    public int ProviderPriority => 1;

    public BuildingJobProvider(ConstructionRegistry constructionRegistry)
    {
      this._constructionRegistry = constructionRegistry;
    }

    public (Behavior, Decision) GetJob(Accessible start, BehaviorAgent agent, Priority priority)
    {
      foreach (ConstructionJob job in this._constructionRegistry.GetJobs(priority))
      {
        // Starting a job may fail (ShouldReleaseNow), in which case the next job at this priority
        // is tried.
        var (behavior, decision) = job.StartConstructionJob(agent, start);
        if (!decision.ShouldReleaseNow)
          return (behavior, decision);
      }
      // A null behavior paired with ReleaseNow means nothing at this priority could start.
      return (null, Decision.ReleaseNow());
    }
  }
}
