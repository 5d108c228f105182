/*
 * Holds only the name of the mods directory, "Mods".
 */
namespace Timberborn.Modding
{
  public static class UserFolderModsProvider
  {
    public static readonly string ModsDirectoryName = "Mods";
  }
}
