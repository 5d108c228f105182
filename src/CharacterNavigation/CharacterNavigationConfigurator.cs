/*
 * Registers Navigator for the game context and attaches it to every Character through a template
 * module decorator.
 */
using Bindito.Core;
using Timberborn.TemplateInstantiation;

namespace Timberborn.CharacterNavigation
{
  [Context("Game")]
  internal class CharacterNavigationConfigurator : Configurator
  {
    protected override void Configure()
    {
      // Transient binding gives each decorated character its own Navigator instance.
      Bind<Navigator>().AsTransient();
      MultiBind<TemplateModule>().ToProvider(ProvideTemplateModule).AsSingleton();
    }

    private static TemplateModule ProvideTemplateModule()
    {
      TemplateModule.Builder builder = new();
      builder.AddDecorator<Characters.Character, Navigator>();
      return builder.Build();
    }
  }
}
