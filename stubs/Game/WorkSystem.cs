// Stand-in for the game's workplaces: a workplace behavior answers the decision call that a worker
// makes on its workplace; unless it overrides it, it has nothing to do and releases the worker.
using Timberborn.BaseComponentSystem;
using Timberborn.BehaviorSystem;

namespace Timberborn.WorkSystem
{
  public abstract class WorkplaceBehavior : BaseComponent
  {
    public virtual Decision Decide(BehaviorAgent agent) => Decision.ReleaseNow();
  }

  public class WaitInsideIdlyWorkplaceBehavior : WorkplaceBehavior
  {
  }
}
