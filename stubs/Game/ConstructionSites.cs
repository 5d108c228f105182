// Stand-in for the game's construction sites: the registry of construction jobs by priority. The
// host adds the jobs; a job takes an agent when it is open.
using System.Collections.Generic;
using System.Linq;
using Timberborn.BehaviorSystem;
using Timberborn.Navigation;
using Timberborn.PrioritySystem;

namespace Timberborn.ConstructionSites
{
  public class ConstructionRegistry
  {
    private readonly List<ConstructionJob> _jobs = new();

    public IEnumerable<ConstructionJob> GetJobs(Priority priority) => _jobs.Where(job => job.Priority == priority);

    /// <summary>Host side: registers a job.</summary>
    public void Add(ConstructionJob job) => _jobs.Add(job);
  }

  public class ConstructionJob
  {
    private readonly Behavior _behavior;

    public ConstructionJob(string name, Priority priority, bool open)
    {
      _behavior = new Behavior(name);
      Priority = priority;
      Open = open;
    }

    public Priority Priority { get; }

    /// <summary>Host side: whether the job takes an agent.</summary>
    public bool Open { get; set; }

    public (Behavior, Decision) StartConstructionJob(BehaviorAgent agent, Accessible start) =>
      Open ? (_behavior, Decision.ReleaseWhenFinished(_behavior)) : (null, Decision.ReleaseNow());
  }
}
