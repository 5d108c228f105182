using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Timberborn.Buildings;
using Timberborn.EntitySystem;
using Timberborn.Navigation;
using Timberborn.WorkSystem;

namespace Timberborn.BuilderHubSystem
{
  public class BuilderHubWorkplaceBehavior : WorkplaceBehavior, IInitializableEntity
  {
    private readonly ImmutableArray<IBuilderJobProvider> _providers;
    private Accessible _accessible;

    public BuilderHubWorkplaceBehavior(IEnumerable<IBuilderJobProvider> builderJobProviders)
    {
      // Providers are sorted ascending, so a lower ProviderPriority is consulted earlier; OrderBy
      // is stable, so equal values keep registration order.
      this._providers = builderJobProviders.OrderBy<IBuilderJobProvider, int>((Func<IBuilderJobProvider, int>) (provider => provider.ProviderPriority)).ToImmutableArray<IBuilderJobProvider>();
    }

    public void InitializeEntity()
    {
      // Requires a BuildingAccessible component on the same entity.
      this._accessible = this.GetComponent<BuildingAccessible>().Accessible;
    }
  }
}
