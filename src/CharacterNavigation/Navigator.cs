/*
 * Finds the accessible object a character stands on and picks a point to navigate from. The
 * character's world position is converted to a grid cell, and the bottom block object there
 * supplies an enabled Accessible.
 */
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
      // The access is null when no single-access Accessible is under the character, or its single
      // access is blocked.
      return OccupiedAccessible()?.UnblockedSingleAccess ?? this.Transform.position;
    }

    public Accessible OccupiedAccessible()
    {
      Vector3Int gridCoordinates = NavigationCoordinateSystem.WorldToGridInt(this.Transform.position);
      BlockObject bottomObject = _blockService.GetBottomObjectAt(gridCoordinates);
      if (bottomObject)
      {
        Accessible accessible = bottomObject.GetEnabledComponent<Accessible>();
        // An Accessible failing HasSingleAccess yields null, so CurrentAccessOrPosition falls back
        // to the character's transform position.
        if (accessible && accessible.HasSingleAccess)
          return accessible;
      }
      return null;
    }
  }
}
