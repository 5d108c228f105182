/*
 * Registers a single shared UrlOpener for the main menu, game and map editor contexts.
 */
using Bindito.Core;

namespace Timberborn.WebNavigation {
  [Context("MainMenu")]
  [Context("Game")]
  [Context("MapEditor")]
  class WebNavigationConfigurator : Configurator {
    protected override void Configure() {
      Bind<UrlOpener>().AsSingleton();
    }
  }
}
