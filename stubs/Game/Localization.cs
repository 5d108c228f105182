// Stand-in for the game's localization service: keeps the language it loaded; no texts are read.
namespace Timberborn.Localization
{
  public class LocalizationService : ILocalizationService
  {
    public string Language { get; private set; }

    public void Load(string language) => Language = language;

    public override string ToString() => $"LocalizationService (language {Language ?? "none"})";
  }
}
