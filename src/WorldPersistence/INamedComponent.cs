namespace Timberborn.WorldPersistence
{
  /// <summary>
  /// A component that tells itself apart from other components of its type on the same entity.
  /// </summary>
  public interface INamedComponent
  {
    string ComponentName { get; }
  }
}
