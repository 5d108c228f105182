// Stand-in for the engine's UnityEngine.Application: the system language, read from the operating
// system's UI culture, and OpenURL, which records and prints the address instead of opening a
// browser.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
  public static class Application
  {
    private static readonly List<string> OpenedUrls = new();

    public static SystemLanguage systemLanguage
    {
      get
      {
        CultureInfo culture = CultureInfo.InstalledUICulture;
        if (culture.TwoLetterISOLanguageName == "zh")
          return culture.Name is "zh-TW" or "zh-HK" or "zh-MO" || culture.Name.StartsWith("zh-Hant") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
        CultureInfo neutral = culture.IsNeutralCulture || culture.Parent == CultureInfo.InvariantCulture ? culture : culture.Parent;
        return Enum.TryParse(neutral.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
      }
    }

    /// <summary>Host side: the addresses handed to OpenURL, in order.</summary>
    public static IReadOnlyList<string> OpenedUrlLog => OpenedUrls;

    public static void OpenURL(string url)
    {
      OpenedUrls.Add(url);
      Console.WriteLine("Application.OpenURL: " + url);
    }
  }

  public enum SystemLanguage
  {
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
    Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
    Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
    Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
    ChineseTraditional, Hindi, Unknown
  }
}
