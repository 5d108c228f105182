/*
 * Wires up builder hubs for the Game and MapEditor contexts. It registers the workplace behavior,
 * adds the construction-site job provider to the set of builder job providers, and contributes a
 * template module. That module decorates every template holding a BuilderHubSpec with range,
 * emptying, hauling, output and workplace components. When the hub's behavior is resolved, it
 * receives all multi-bound job providers.
 */
using Bindito.Core;
using Timberborn.TemplateInstantiation;

namespace Timberborn.BuilderHubSystem
{
  [Context("Game")]
  [Context("MapEditor")]
  internal class BuilderHubSystemConfigurator : Configurator
  {
    protected override void Configure()
    {
      // Transient, so each decorated entity resolves a fresh instance holding its own cached
      // Accessible.
      this.Bind<BuilderHubWorkplaceBehavior>().AsTransient();
      // MultiBind collects every IBuilderJobProvider into the IEnumerable that
      // BuilderHubWorkplaceBehavior's constructor receives, so another provider can join through
      // another MultiBind line.
      this.MultiBind<IBuilderJobProvider>().To<BuildingJobProvider>().AsSingleton();
      // The module is built once by the static provider method and shared as a singleton.
      this.MultiBind<TemplateModule>().ToProvider(BuilderHubSystemConfigurator.ProvideTemplateModule).AsSingleton();
    }

    private static TemplateModule ProvideTemplateModule()
    {
      TemplateModule.Builder builder = new TemplateModule.Builder();
      builder.AddDecorator<BuilderHubSpec, Timberborn.BuildingRange.BuildingWithRoadSpillRange>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.Emptying.AutoEmptiable>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.Emptying.Emptiable>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.Hauling.HaulCandidate>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.SimpleOutputBuildings.SimpleOutputInventoryHaulBehaviorProvider>();
      BuilderHubSystemConfigurator.AddDecoratingBehaviors(builder);
      return builder.Build();
    }

    private static void AddDecoratingBehaviors(TemplateModule.Builder builder)
    {
      // BuilderHubWorkplaceBehavior is the behavior here that picks construction work; the others
      // handle emptying, labor and idle waiting.
      builder.AddDecorator<BuilderHubSpec, BuilderHubWorkplaceBehavior>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.Emptying.EmptyOutputWorkplaceBehavior>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.Emptying.RemoveUnwantedStockWorkplaceBehavior>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.Emptying.EmptyInventoriesWorkplaceBehavior>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.LaborSystem.LaborWorkplaceBehavior>();
      builder.AddDecorator<BuilderHubSpec, Timberborn.WorkSystem.WaitInsideIdlyWorkplaceBehavior>();
    }
  }
}
