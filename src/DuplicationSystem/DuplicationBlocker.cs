/*
 * Declares a component type with no members or behaviour of its own.
 */
using Timberborn.BaseComponentSystem;

namespace Timberborn.DuplicationSystem
{
	public class DuplicationBlocker : BaseComponent
	{
	}
}
