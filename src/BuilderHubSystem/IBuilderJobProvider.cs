/*
 * Contract for sources of builder work that the hub polls once per priority level.
 */
using Timberborn.BehaviorSystem;
using Timberborn.Navigation;
using Timberborn.PrioritySystem;

namespace Timberborn.BuilderHubSystem
{
  public interface IBuilderJobProvider
  {
    /// <summary>
    /// Sort key for the hub: smaller values are polled first within each priority.
    /// </summary>
    int ProviderPriority { get; }

    (Behavior job, Decision decision) GetJob(
      Accessible start,
      BehaviorAgent agent,
      Priority priority);
  }
}
