using Timberborn.BaseComponentSystem;
using Timberborn.BlockSystem;
using Timberborn.Navigation;
using UnityEngine;

namespace Timberborn.CharacterNavigation
{
  public class Navigator : BaseComponent
  {
    private readonly IBlockService _blockService;

    public Navigator(IBlockService blockService) => this._blockService = blockService;

    public Vector3 CurrentAccessOrPosition()
    {
      // Null when no single-access Accessible is under the character, or its single access is
      // blocked.
      Vector3? nullable = OccupiedAccessible()?.UnblockedSingleAccess;
      return !nullable.HasValue ? this.Transform.position : nullable.GetValueOrDefault();
    }

    public Accessible OccupiedAccessible()
    {
      // The bottom object at the character's grid cell decides the spot, not objects stacked
      // above.
      Vector3Int gridCoordinates = NavigationCoordinateSystem.WorldToGridInt(this.Transform.position);
      BlockObject bottomObject = _blockService.GetBottomObjectAt(gridCoordinates);
      if ((bool) bottomObject)
      {
        Accessible enabledComponent = bottomObject.GetEnabledComponent<Accessible>();
        // Accessibles with several access points are ignored, so callers only ever get one
        // unambiguous entrance.
        if ((bool) enabledComponent && enabledComponent.HasSingleAccess)
          return enabledComponent;
      }
      return (Accessible) null;
    }
  }
}
