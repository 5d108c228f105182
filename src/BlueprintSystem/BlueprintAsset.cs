using System;
using UnityEngine;

namespace Timberborn.BlueprintSystem
{
  /// <summary>
  /// A blueprint file as the engine imports it, named after its file without the extension.
  /// OnValidated is raised when the engine validates the asset.
  /// </summary>
  public class BlueprintAsset : ScriptableObject
  {
    public const string FullExtension = ".blueprint.json";
    [SerializeField]
    private string _path;
    [SerializeField]
    private string _content;
    [SerializeField]
    private string _modName;

    public event EventHandler OnValidated;

    public string Path => _path;

    public string Name => name;

    public string Content => _content;

    public static BlueprintAsset Create(string path, string content, string modName)
    {
      BlueprintAsset asset = CreateInstance<BlueprintAsset>();
      string fileName = System.IO.Path.GetFileName(path);
      asset.name = fileName.EndsWith(FullExtension) ? fileName[..^FullExtension.Length] : fileName;
      asset._path = path;
      asset._content = content;
      asset._modName = modName;
      return asset;
    }

    public void SetContent(string content) => _content = content;

    private void OnValidate() => OnValidated?.Invoke(this, EventArgs.Empty);
  }
}
