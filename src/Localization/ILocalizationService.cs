namespace Timberborn.Localization
{
  public interface ILocalizationService
  {
    /// <summary>
    /// Loads the texts of the language with the given code.
    /// </summary>
    void Load(string language);
  }
}
