/*
 * Language codes kept as read-only strings, each a lowercase language part followed by an
 * uppercase region part, for example "enUS" or "zhTW". Default points at English.
 */
namespace Timberborn.Localization
{
  public static class LocalizationCodes
  {
    public static readonly string English = "enUS";
    public static readonly string French = "frFR";
    public static readonly string German = "deDE";
    public static readonly string Italian = "itIT";
    public static readonly string Japanese = "jaJP";
    public static readonly string Korean = "koKR";
    public static readonly string Polish = "plPL";
    public static readonly string BrazilianPortuguese = "ptBR";
    public static readonly string Russian = "ruRU";
    public static readonly string Spanish = "esES";
    public static readonly string SimplifiedChinese = "zhCN";
    public static readonly string Ukrainian = "ukUA";
    public static readonly string Turkish = "trTR";
    public static readonly string Thai = "thTH";
    public static readonly string TraditionalChinese = "zhTW";
    /// <summary>
    /// Static fields are initialized in textual order, so this line must stay below English; if it
    /// were moved above, Default would be null.
    /// </summary>
    public static readonly string Default = English;
  }
}
