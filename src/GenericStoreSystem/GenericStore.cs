/*
 * Supplies a store integration that always lets the game start, offers no update links or
 * compatibility message, and reports the language chosen by GenericStoreLanguage.
 */
using Timberborn.StoreSystem;
using Timberborn.Localization;

namespace Timberborn.GenericStoreSystem
{
  class GenericStore : IStore
  {
    private readonly GenericStoreLanguage _genericStoreLanguage;

    public GenericStore(GenericStoreLanguage genericStoreLanguage) {
      _genericStoreLanguage = genericStoreLanguage;
    }

    public bool GameIsAllowedToStart => true;

    /// <summary>
    /// The expression body runs on every read, so each access asks GenericStoreLanguage for the
    /// current system language again.
    /// </summary>
    public string Language => _genericStoreLanguage.GetLanguageCode();

    /// <inheritdoc />
    public string ShortUpdateUrl => null;

    /// <inheritdoc />
    public string FullUpdateUrl => null;

    /// <inheritdoc />
    public string UpdateInfoTextLocKey => "MainMenu.UpdateInfoText";

    /// <inheritdoc />
    public string GetCompatibilityMessage() => null;

  }

}
