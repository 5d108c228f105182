/*
 * Pushes the chosen language into the localization service when the singleton system runs its load
 * step.
 */
using Timberborn.Localization;
using Timberborn.SingletonSystem;

namespace Timberborn.Language;

internal class LanguageLoader : ILoadableSingleton
{
  private readonly LanguageSettings _languageSettings;
  private readonly ILocalizationService _localizationService;

  public LanguageLoader(
    LanguageSettings languageSettings,
    ILocalizationService localizationService)
  {
    this._languageSettings = languageSettings;
    this._localizationService = localizationService;
  }

  /// <summary>
  /// The language is read when loading runs, so whatever the settings hold at that moment decides
  /// the loaded localization.
  /// </summary>
  public void Load() => this._localizationService.Load(this._languageSettings.Language);
}
