/*
 * The three coordinate axes, used for example by capsule collider specs.
 */
namespace Timberborn.Coordinates
{
  public enum Axis
  {
    X,
    Y,
    Z
  }
}
