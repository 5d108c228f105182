/*
 * Holds one block's settings as plain data: three enums and two flags, with no behaviour of its
 * own.
 */
using System;

namespace Timberborn.BlockSystem
{
  [Serializable]
  public record BlockSpec
  {
    public MatterBelow MatterBelow { get; init; }

    public BlockOccupations Occupations { get; init; }

    public BlockStackable Stackable { get; init; }

    public bool OccupyAllBelow { get; init; }

    public bool Underground { get; init; }
  }

  public enum MatterBelow
  {
    Any,
    Ground,
    Stackable,
    GroundOrStackable
  }

  /// <summary>
  /// Each occupied part is its own bit, so parts combine; All is the union of all six,
  /// 1+2+4+8+16+32 = 63.
  /// </summary>
  [Flags]
  public enum BlockOccupations
  {
    None = 0,
    Floor = 1,
    Bottom = 2,
    Middle = 4,
    Top = 8,
    Corners = 16,
    Path = 32,
    All = Floor | Bottom | Middle | Top | Corners | Path
  }

  public enum BlockStackable
  {
    None,
    BlockObject
  }
}
