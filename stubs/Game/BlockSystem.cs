// Stand-in for the game's block world: which block objects stand at which grid cells. The host
// places objects with SetBottomObjectAt; nothing else of the world is simulated.
using System.Collections.Generic;
using Timberborn.BaseComponentSystem;
using UnityEngine;

namespace Timberborn.BlockSystem
{
  public interface IBlockService
  {
    BlockObject GetBottomObjectAt(Vector3Int coordinates);
  }

  public class BlockService : IBlockService
  {
    private readonly Dictionary<Vector3Int, BlockObject> _bottomObjects = new();

    public BlockObject GetBottomObjectAt(Vector3Int coordinates) => _bottomObjects.GetValueOrDefault(coordinates);

    /// <summary>Host side: puts an object at the bottom of a cell.</summary>
    public void SetBottomObjectAt(Vector3Int coordinates, BlockObject blockObject) => _bottomObjects[coordinates] = blockObject;
  }

  public class BlockObject : BaseComponent
  {
    /// <summary>The entity's component of that type, while it is enabled; else null.</summary>
    public T GetEnabledComponent<T>() where T : Behaviour
    {
      T component = GetComponent<T>();
      return component && component.enabled ? component : null;
    }
  }
}
