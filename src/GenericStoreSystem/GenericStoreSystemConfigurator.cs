/*
 * Binds GenericStore as the single exported IStore in the bootstrapper context, along with the
 * singleton GenericStoreLanguage it needs.
 */
using Bindito.Core;
using Timberborn.StoreSystem;

namespace Timberborn.GenericStoreSystem
{
  [Context("Bootstrapper")]
  class GenericStoreSystemConfigurator : Configurator
  {
    protected override void Configure()
    {
        Bind<IStore>().To<GenericStore>().AsSingleton().AsExported();
        Bind<GenericStoreLanguage>().AsSingleton();
    }
  }
}
