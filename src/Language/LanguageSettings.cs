/*
 * Keeps the player's language choice in settings under a fixed key, defaulting to the store's
 * language.
 */
using Timberborn.SettingsSystem;
using Timberborn.StoreSystem;

namespace Timberborn.Language;

public class LanguageSettings
{
  public static readonly string LanguageKey = "CurrentLanguage";
  private readonly IStore _store;
  private readonly ISettings _settings;

  public LanguageSettings(IStore store, ISettings settings)
  {
    this._store = store;
    this._settings = settings;
  }

  public string Language
  {
    // The store's language is passed as the fallback value for this key.
    get => this._settings.GetSafeString(LanguageSettings.LanguageKey, this._store.Language);
    // Writes only the setting; nothing here reloads localization.
    set => this._settings.SetString(LanguageSettings.LanguageKey, value);
  }
}
