/*
 * Binds CameraSettings as a singleton in the Game, MapEditor and MainMenu contexts, so it can be
 * injected there.
 */
using Bindito.Core;
using Timberborn.SettingsSystem;

namespace Timberborn.CameraSettingsSystem
{
    [Context("Game")]
    [Context("MapEditor")]
    [Context("MainMenu")]
    internal class CameraSettingsSystemConfigurator : Configurator
    {
        protected override void Configure()
        {
            Bind<CameraSettings>().AsSingleton();
        }
    }
}
