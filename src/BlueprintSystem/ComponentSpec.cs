using System;

namespace Timberborn.BlueprintSystem
{
  /// <summary>
  /// The data of one component, as a blueprint holds it.
  /// </summary>
  [Serializable]
  public record ComponentSpec
  {
    [NonSerialized]
    private Blueprint _blueprint;

    /// <summary>
    /// The spec of that type in the same blueprint (a with-copy keeps its original's), or null.
    /// </summary>
    public T GetSpec<T>() where T : ComponentSpec => (T) _blueprint?.GetSpec(typeof(T));

    /// <summary>
    /// Specs of the same type and values are equal, whichever blueprint holds them.
    /// </summary>
    public virtual bool Equals(ComponentSpec other) => other is not null && EqualityContract == other.EqualityContract;

    public override int GetHashCode() => EqualityContract.GetHashCode();

    internal void SetBlueprint(Blueprint blueprint) => _blueprint = blueprint;
  }
}
