/*
 * Binds the language settings and loader as bootstrapper singletons; only the settings binding is
 * exported.
 */
using Bindito.Core;

namespace Timberborn.Language;

[Context("Bootstrapper")]
internal class LanguageConfigurator : Configurator
{
  protected override void Configure()
  {
    this.Bind<LanguageSettings>().AsSingleton().AsExported();
    this.Bind<LanguageLoader>().AsSingleton();
  }
}
