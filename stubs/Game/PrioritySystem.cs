// Stand-in for the game's priorities, lowest first.
namespace Timberborn.PrioritySystem
{
  public enum Priority
  {
    VeryLow,
    Low,
    Normal,
    High,
    VeryHigh
  }
}
