// Stand-in for the game's buildings and the other decorators that a builder hub gets; they hold no
// state of their own here.
using Timberborn.BaseComponentSystem;
using Timberborn.Navigation;
using Timberborn.WorkSystem;

namespace Timberborn.Buildings
{
  /// <summary>The accessible through which a building is entered: the one on its entity.</summary>
  public class BuildingAccessible : BaseComponent
  {
    public Accessible Accessible => GetComponent<Accessible>();
  }
}

namespace Timberborn.BuildingRange
{
  public class BuildingWithRoadSpillRange : BaseComponent
  {
  }
}

namespace Timberborn.Emptying
{
  public class AutoEmptiable : BaseComponent
  {
  }

  public class Emptiable : BaseComponent
  {
  }

  public class EmptyOutputWorkplaceBehavior : WorkplaceBehavior
  {
  }

  public class RemoveUnwantedStockWorkplaceBehavior : WorkplaceBehavior
  {
  }

  public class EmptyInventoriesWorkplaceBehavior : WorkplaceBehavior
  {
  }
}

namespace Timberborn.Hauling
{
  public class HaulCandidate : BaseComponent
  {
  }
}

namespace Timberborn.SimpleOutputBuildings
{
  public class SimpleOutputInventoryHaulBehaviorProvider : BaseComponent
  {
  }
}

namespace Timberborn.LaborSystem
{
  public class LaborWorkplaceBehavior : WorkplaceBehavior
  {
  }
}
