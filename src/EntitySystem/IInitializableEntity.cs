namespace Timberborn.EntitySystem
{
  /// <summary>
  /// A component that initializes once all components of its entity are in place.
  /// </summary>
  public interface IInitializableEntity
  {
    void InitializeEntity();
  }
}
