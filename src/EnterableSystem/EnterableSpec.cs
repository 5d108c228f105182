/*
 * A component spec for entering: an operating state, plus whether capacity is limited and how
 * large it is, kept separately for the finished and unfinished states.
 */
using System;
using Timberborn.BlueprintSystem;

namespace Timberborn.EnterableSystem
{
  [Serializable]
  public record EnterableSpec : ComponentSpec
  {
    public OperatingState OperatingState { get; init; }

    public bool LimitedCapacityFinished { get; init; }

    public int CapacityFinished { get; init; }

    public bool LimitedCapacityUnfinished { get; init; }

    public int CapacityUnfinished { get; init; }
  }

  public enum OperatingState
  {
    Default,
    Finished,
    Unfinished
  }
}
