namespace Timberborn.SingletonSystem
{
  /// <summary>
  /// A singleton that loads once, when its context starts.
  /// </summary>
  public interface ILoadableSingleton
  {
    void Load();
  }
}
