// Stand-in for the game's behaviors: what a worker does, the decision that ends it, and the agent
// that runs it.
using Timberborn.BaseComponentSystem;

namespace Timberborn.BehaviorSystem
{
  public class Behavior
  {
    public Behavior(string name) => Name = name;

    public string Name { get; }

    public override string ToString() => Name;
  }

  public readonly struct Decision
  {
    private Decision(Behavior behavior, bool shouldReleaseNow)
    {
      Behavior = behavior;
      ShouldReleaseNow = shouldReleaseNow;
    }

    public Behavior Behavior { get; }

    public bool ShouldReleaseNow { get; }

    public static Decision ReleaseNow() => new(null, true);

    public static Decision ReleaseWhenFinished(Behavior behavior) => new(behavior, false);

    public override string ToString() => ShouldReleaseNow ? "release now" : "release when " + Behavior + " finishes";
  }

  public class BehaviorAgent : BaseComponent
  {
  }
}
