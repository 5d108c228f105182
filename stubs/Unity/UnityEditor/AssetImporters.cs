// Stand-in for the editor's UnityEditor.AssetImporters: scripted importers chosen by file extension,
// the import context collecting an asset's objects, and the importer inspector base.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor.AssetImporters
{
  /// <summary>
  /// The importer version is ignored, so changing it triggers no reimport as it does in Unity, and
  /// only the single-extension constructor exists.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class ScriptedImporterAttribute : Attribute
  {
    public ScriptedImporterAttribute(int version, string ext) => fileExtensions = new[] { ext.TrimStart('.') };

    public string[] fileExtensions { get; }
  }

  public abstract class ScriptedImporter : AssetImporter
  {
    public abstract void OnImportAsset(AssetImportContext ctx);
  }

  public class AssetImportContext
  {
    internal AssetImportContext(string assetPath) => this.assetPath = assetPath;

    public string assetPath { get; }

    internal List<(string Id, Object Obj, Texture2D Icon)> Objects { get; } = new();

    internal Object MainObject { get; private set; }

    public void AddObjectToAsset(string identifier, Object obj) => AddObjectToAsset(identifier, obj, null);

    public void AddObjectToAsset(string identifier, Object obj, Texture2D thumbnail) => Objects.Add((identifier, obj, thumbnail));

    public void SetMainObject(Object obj)
    {
      MainObject = obj;
      if (!Objects.Exists(entry => entry.Obj == obj))
        Objects.Add((obj.GetType().Name, obj, null));
    }
  }

  public abstract class AssetImporterEditor : Editor
  {
    protected virtual bool needsApplyRevert => true;
  }

  public abstract class ScriptedImporterEditor : AssetImporterEditor
  {
  }
}
