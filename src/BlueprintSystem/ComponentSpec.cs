namespace Timberborn.BlueprintSystem
{
  /// <summary>
  /// The data of one component, as a blueprint holds it.
  /// </summary>
  public record ComponentSpec
  {
  }
}
