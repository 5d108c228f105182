/*
 * Registers the blocker and the duplicator in both game and map editor contexts.
 */
using Bindito.Core;

namespace Timberborn.DuplicationSystem
{
	[Context("Game")]
	[Context("MapEditor")]
	internal class DuplicationSystemConfigurator : Configurator
	{
		protected override void Configure()
		{
			// Each request gets a new blocker, while one duplicator instance is shared.
			Bind<DuplicationBlocker>().AsTransient();
			Bind<Duplicator>().AsSingleton();
		}
	}
}
