// Stand-in for the game's accessibles: the places where characters enter an object. The host sets
// the access points and whether they are blocked.
using System.Collections.Generic;
using Timberborn.BaseComponentSystem;
using UnityEngine;

namespace Timberborn.Navigation
{
  public class Accessible : BaseComponent
  {
    private readonly List<Vector3> _accesses = new();

    /// <summary>Host side: whether the accesses are blocked.</summary>
    public bool Blocked { get; set; }

    public bool HasSingleAccess => _accesses.Count == 1;

    public Vector3? UnblockedSingleAccess => HasSingleAccess && !Blocked ? _accesses[0] : null;

    /// <summary>Host side: replaces the access points.</summary>
    public void SetAccesses(params Vector3[] accesses)
    {
      _accesses.Clear();
      _accesses.AddRange(accesses);
    }
  }
}
