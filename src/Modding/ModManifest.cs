/*
 * An immutable pair holding a mod's name and id.
 */
namespace Timberborn.Modding
{
  public class ModManifest
  {
    public ModManifest(string name, string id)
    {
      Name = name;
      Id = id;
    }

    public string Name { get; }

    public string Id { get; }
  }
}
