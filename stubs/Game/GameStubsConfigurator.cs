// Binds the stand-ins of stubs/Game in the contexts whose parts use them.
using Bindito.Core;
using Timberborn.BlockSystem;
using Timberborn.ConstructionSites;
using Timberborn.Localization;
using Timberborn.TemplateInstantiation;

namespace Timberborn.GameStubs
{
  /// <summary>
  /// Only the localization service is exported; the block service, construction registry and
  /// template instantiator are singletons, and the decorators are transient.
  /// </summary>
  [Context("Bootstrapper")]
  internal class BootstrapperStubsConfigurator : Configurator
  {
    protected override void Configure() => Bind<ILocalizationService>().To<LocalizationService>().AsSingleton().AsExported();
  }

  [Context("Game")]
  [Context("MapEditor")]
  internal class WorldStubsConfigurator : Configurator
  {
    protected override void Configure()
    {
      Bind<IBlockService>().To<BlockService>().AsSingleton();
      Bind<ConstructionRegistry>().AsSingleton();
      Bind<TemplateInstantiator>().AsSingleton();
      Bind<BuildingRange.BuildingWithRoadSpillRange>().AsTransient();
      Bind<Emptying.AutoEmptiable>().AsTransient();
      Bind<Emptying.Emptiable>().AsTransient();
      Bind<Hauling.HaulCandidate>().AsTransient();
      Bind<SimpleOutputBuildings.SimpleOutputInventoryHaulBehaviorProvider>().AsTransient();
      Bind<Emptying.EmptyOutputWorkplaceBehavior>().AsTransient();
      Bind<Emptying.RemoveUnwantedStockWorkplaceBehavior>().AsTransient();
      Bind<Emptying.EmptyInventoriesWorkplaceBehavior>().AsTransient();
      Bind<LaborSystem.LaborWorkplaceBehavior>().AsTransient();
      Bind<WorkSystem.WaitInsideIdlyWorkplaceBehavior>().AsTransient();
    }
  }
}
