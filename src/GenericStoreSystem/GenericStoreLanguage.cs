/*
 * Turns the operating system language reported by Unity into one of the game's localization codes.
 * Any language without its own case gets the default code.
 */
using System.Globalization;
using Timberborn.Localization;
using UnityEngine;

namespace Timberborn.GenericStoreSystem
{

  class GenericStoreLanguage
  {
    public string GetLanguageCode()
    {
      switch (Application.systemLanguage)
      {
        case SystemLanguage.English:
          return LocalizationCodes.English;
        case SystemLanguage.French:
          return LocalizationCodes.French;
        case SystemLanguage.German:
          return LocalizationCodes.German;
        case SystemLanguage.Italian:
          return LocalizationCodes.Italian;
        case SystemLanguage.Japanese:
          return LocalizationCodes.Japanese;
        case SystemLanguage.Korean:
          return LocalizationCodes.Korean;
        case SystemLanguage.Polish:
          return LocalizationCodes.Polish;
        // Portuguese becomes Brazilian Portuguese only when the installed UI culture tag is
        // exactly pt-BR. Any other Portuguese culture, such as pt-PT, fails this guard and falls
        // through to the default code.
        case SystemLanguage.Portuguese when CultureInfo.InstalledUICulture.IetfLanguageTag == "pt-BR":
          return LocalizationCodes.BrazilianPortuguese;
        case SystemLanguage.Russian:
          return LocalizationCodes.Russian;
        case SystemLanguage.Spanish:
          return LocalizationCodes.Spanish;
        // Unity reports the two Chinese scripts as separate enum values, so no culture check is
        // needed here.
        case SystemLanguage.ChineseSimplified:
          return LocalizationCodes.SimplifiedChinese;
        case SystemLanguage.Ukrainian:
          return LocalizationCodes.Ukrainian;
        case SystemLanguage.Turkish:
          return LocalizationCodes.Turkish;
        case SystemLanguage.Thai:
          return LocalizationCodes.Thai;
        case SystemLanguage.ChineseTraditional:
          return LocalizationCodes.TraditionalChinese;
        // This also covers Unknown and any language the cases above do not list.
        default:
          return LocalizationCodes.Default;
      }
    }
  }
}
