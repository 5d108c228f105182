/*
 * Reads a mod folder's manifest.json into a ModManifest that holds the mod's name and id.
 */
using System.IO;
using Timberborn.SerializationSystem;

namespace Timberborn.Modding
{
  public class ManifestLoader
  {
    private static readonly string ManifestFileName = "manifest.json";
    private readonly SerializedObjectReaderWriter _serializedObjectReaderWriter;

    public ManifestLoader(SerializedObjectReaderWriter serializedObjectReaderWriter)
    {
      _serializedObjectReaderWriter = serializedObjectReaderWriter;
    }

    public bool TryLoadManifest(string modFolder, out ModManifest manifest)
    {
      string path = Path.Combine(modFolder, ManifestFileName);
      // A missing file is not an error: the caller gets false and a null manifest.
      if (!File.Exists(path))
      {
        manifest = null;
        return false;
      }
      SerializedObject json = _serializedObjectReaderWriter.ReadJson(File.ReadAllText(path));
      // Get returns null for a missing key, so a manifest without Name or Id still loads.
      manifest = new ModManifest(json.Get<string>(nameof(ModManifest.Name)), json.Get<string>(nameof(ModManifest.Id)));
      return true;
    }
  }
}
