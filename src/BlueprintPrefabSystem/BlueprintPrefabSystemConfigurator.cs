/*
 * Registers one shared BlueprintPrefabConverter instance for both the Game and MapEditor contexts.
 */
using Bindito.Core;

namespace Timberborn.BlueprintPrefabSystem
{
  [Context("Game")]
  [Context("MapEditor")]
  internal class BlueprintPrefabSystemConfigurator : Configurator
  {
    protected override void Configure() => Bind<BlueprintPrefabConverter>().AsSingleton();
  }
}
