namespace Timberborn.StoreSystem
{
  /// <summary>
  /// The storefront the game was bought through: whether it may start, its language and its
  /// update links.
  /// </summary>
  public interface IStore
  {
    bool GameIsAllowedToStart { get; }

    string Language { get; }

    string ShortUpdateUrl { get; }

    string FullUpdateUrl { get; }

    string UpdateInfoTextLocKey { get; }

    string GetCompatibilityMessage();
  }
}
