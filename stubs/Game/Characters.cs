// Stand-in for the game's characters: the marker component of a character entity.
using Timberborn.BaseComponentSystem;

namespace Timberborn.Characters
{
  public class Character : BaseComponent
  {
  }
}
