// Stand-in for the editor's AssetDatabase over a real project folder: each file under Assets/ is
// imported by the [ScriptedImporter] whose extension fits (one importer per path, keeping its
// settings; the asset bundle name comes from the file's .meta), postprocessors run after each
// import, and an asset keeps its identity across reimports. Also AssetImporter, AssetPostprocessor
// and DefaultAsset (folders and files no importer takes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEditor.AssetImporters;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
  /// <summary>
  /// Each import runs the importer picked for the file, keeps objects of matching id and type
  /// across reimports, then calls the postprocessors and queues any imports they request until they
  /// finish. Unlike Unity, this enum lacks several options.
  /// </summary>
  public enum ImportAssetOptions
  {
    Default = 0, ForceUpdate = 1, ForceSynchronousImport = 8, ImportRecursive = 256
  }

  public static class AssetDatabase
  {
    private static readonly Dictionary<string, Entry> Entries = new();
    private static readonly Dictionary<string, DefaultAsset> Folders = new();
    private static readonly List<string> Pending = new();
    private static bool _postprocessing;

    /// <summary>
    /// Host side: opens a project folder: it becomes the working directory, as the editor runs in
    /// its project, and every file under its Assets/ folder is imported.
    /// </summary>
    public static void Open(string projectFolder)
    {
      Entries.Clear();
      Folders.Clear();
      Directory.SetCurrentDirectory(projectFolder);
      Refresh();
    }

    public static void Refresh()
    {
      string[] files = Directory.Exists("Assets")
        ? Directory.GetFiles("Assets", "*", SearchOption.AllDirectories).Where(file => !file.EndsWith(".meta")).Select(Normalize).OrderBy(file => file, StringComparer.Ordinal).ToArray()
        : Array.Empty<string>();
      string[] deleted = Entries.Keys.Where(path => !File.Exists(path)).ToArray();
      foreach (string path in deleted)
        Forget(path);
      Import(files.Where(path => !Entries.TryGetValue(path, out Entry entry) || entry.Written != File.GetLastWriteTimeUtc(path)).ToArray(), deleted, Array.Empty<string>(), Array.Empty<string>());
    }

    /// <summary>
    /// The options are never read, so an existing file is always reimported, and ImportRecursive
    /// imports nothing under a folder as it would in Unity.
    /// </summary>
    public static void ImportAsset(string path, ImportAssetOptions options = ImportAssetOptions.Default)
    {
      path = Normalize(path);
      if (File.Exists(path))
        Import(new[] { path }, Array.Empty<string>(), Array.Empty<string>(), Array.Empty<string>());
      else if (Entries.ContainsKey(path))
      {
        Forget(path);
        Import(Array.Empty<string>(), new[] { path }, Array.Empty<string>(), Array.Empty<string>());
      }
    }

    public static string MoveAsset(string oldPath, string newPath)
    {
      oldPath = Normalize(oldPath);
      newPath = Normalize(newPath);
      if (!Entries.Remove(oldPath, out Entry entry))
        return "No asset at " + oldPath;
      File.Move(oldPath, newPath);
      if (File.Exists(oldPath + ".meta"))
        File.Move(oldPath + ".meta", newPath + ".meta");
      Entries[newPath] = entry;
      entry.Importer.assetPath = newPath;
      Import(Array.Empty<string>(), Array.Empty<string>(), new[] { newPath }, new[] { oldPath });
      return string.Empty;
    }

    public static bool AssetPathExists(string path) => Entries.ContainsKey(Normalize(path)) || Directory.Exists(path);

    public static string[] FindAssets(string filter, string[] searchInFolders = null)
    {
      // Only t: tokens filter. Other words, such as names or l: labels, are dropped, whereas Unity
      // matches them.
      string[] typeNames = filter.Split(' ', StringSplitOptions.RemoveEmptyEntries).Where(token => token.StartsWith("t:")).Select(token => token[2..]).ToArray();
      return Entries.Where(pair => searchInFolders == null || searchInFolders.Any(folder => pair.Key.StartsWith(Normalize(folder).TrimEnd('/') + "/")))
        .Where(pair => typeNames.All(typeName => pair.Value.Objects.Any(obj => obj.Obj && IsOfType(obj.Obj.GetType(), typeName))))
        .OrderBy(pair => pair.Key, StringComparer.Ordinal).Select(pair => pair.Value.Guid).ToArray();
    }

    public static string GUIDToAssetPath(string guid) => Entries.FirstOrDefault(pair => pair.Value.Guid == guid).Key ?? string.Empty;

    public static string AssetPathToGUID(string path) => Entries.TryGetValue(Normalize(path), out Entry entry) ? entry.Guid : string.Empty;

    public static string GetAssetPath(Object assetObject)
    {
      if (!assetObject)
        return string.Empty;
      string folder = Folders.FirstOrDefault(pair => pair.Value == assetObject).Key;
      return folder ?? Entries.FirstOrDefault(pair => pair.Value.Importer == assetObject || pair.Value.Objects.Any(obj => obj.Obj == assetObject)).Key ?? string.Empty;
    }

    public static T LoadAssetAtPath<T>(string assetPath) where T : Object => (T) LoadAssetAtPath(assetPath, typeof(T));

    public static Object LoadAssetAtPath(string assetPath, Type type)
    {
      assetPath = Normalize(assetPath);
      if (Entries.TryGetValue(assetPath, out Entry entry))
        return new[] { entry.Main }.Concat(entry.Objects.Select(obj => obj.Obj)).FirstOrDefault(obj => obj && type.IsInstanceOfType(obj));
      if (!Directory.Exists(assetPath) || !type.IsAssignableFrom(typeof(DefaultAsset)))
        return null;
      if (!Folders.TryGetValue(assetPath, out DefaultAsset folder))
        Folders[assetPath] = folder = new DefaultAsset { name = Path.GetFileName(assetPath) };
      return folder;
    }

    public static Texture GetCachedIcon(string path)
    {
      path = Normalize(path);
      if (!Entries.TryGetValue(path, out Entry entry))
        return Directory.Exists(path) ? EditorGUIUtility.IconContent("Folder Icon").image : null;
      return entry.Objects.FirstOrDefault(obj => obj.Obj == entry.Main).Icon ?? EditorGUIUtility.IconContent(entry.Main?.GetType().Name + " Icon").image;
    }

    internal static AssetImporter ImporterAt(string path) => Entries.TryGetValue(Normalize(path), out Entry entry) ? entry.Importer : null;

    // Serialized state, as the engine saves it: public fields and [SerializeField] ones, no delegates.
    internal static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
      for (; type != null && type != typeof(Object); type = type.BaseType)
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          if ((field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute)) || field.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
            yield return field;
        }
      }
    }

    private static void Import(string[] imported, string[] deleted, string[] moved, string[] movedFrom)
    {
      if (_postprocessing)
      {
        Pending.AddRange(imported);
        return;
      }
      foreach (string path in imported)
        ImportFile(path);
      if (imported.Length + deleted.Length + moved.Length == 0)
        return;
      _postprocessing = true;
      try
      {
        foreach (Type type in TypeCache.GetTypesDerivedFrom<AssetPostprocessor>())
        {
          // Only the four-array overload is looked up, so Unity's overload with a didDomainReload
          // flag is never called here.
          MethodInfo method = type.GetMethod("OnPostprocessAllAssets", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, new[] { typeof(string[]), typeof(string[]), typeof(string[]), typeof(string[]) });
          Debug.LogExceptionsOf(() => method?.Invoke(null, new object[] { imported, deleted, moved, movedFrom }));
        }
      }
      finally
      {
        _postprocessing = false;
      }
      string[] pending = Pending.Distinct().ToArray();
      Pending.Clear();
      if (pending.Length > 0)
        Import(pending, Array.Empty<string>(), Array.Empty<string>(), Array.Empty<string>());
    }

    private static void ImportFile(string path)
    {
      if (!Entries.TryGetValue(path, out Entry entry))
        Entries[path] = entry = new Entry { Guid = ReadMeta(path, "guid") ?? Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(path))) };
      entry.Written = File.GetLastWriteTimeUtc(path);
      // A file that no scripted importer takes gets an empty DefaultAsset, where Unity's built-in
      // importers would make textures, text assets and so on.
      Type importerType = TypeCache.GetTypesWithAttribute<ScriptedImporterAttribute>()
        .Select(type => (Type: type, Extension: "." + type.GetCustomAttribute<ScriptedImporterAttribute>().fileExtensions[0]))
        .Where(importer => path.EndsWith(importer.Extension, StringComparison.OrdinalIgnoreCase))
        .OrderByDescending(importer => importer.Extension.Length).Select(importer => importer.Type).FirstOrDefault() ?? typeof(AssetImporter);
      if (entry.Importer?.GetType() != importerType)
      {
        entry.Importer = (AssetImporter) Activator.CreateInstance(importerType, true);
        entry.Importer.assetPath = path;
        entry.Importer.assetBundleName = ReadMeta(path, "assetBundleName") ?? string.Empty;
      }
      AssetImportContext context = new(path);
      if (entry.Importer is ScriptedImporter scripted)
        Debug.LogExceptionsOf(() => scripted.OnImportAsset(context));
      else
        context.SetMainObject(new DefaultAsset());
      List<(string Id, Object Obj, Texture2D Icon)> objects = new();
      Object main = null;
      foreach ((string id, Object obj, Texture2D icon) in context.Objects)
      {
        Object kept = entry.Objects.FirstOrDefault(old => old.Id == id && old.Obj && old.Obj.GetType() == obj.GetType()).Obj ?? obj;
        if (kept != obj)
        {
          if (obj is GameObject source)
            ((GameObject) kept).TakeComponentsOf(source);
          else
          {
            foreach (FieldInfo field in SerializedFields(obj.GetType()))
              field.SetValue(kept, field.GetValue(obj));
          }
          Object.DestroyImmediate(obj);
        }
        (kept as GameObject)?.LeaveScene();
        objects.Add((id, kept, icon));
        if (obj == context.MainObject)
          main = kept;
      }
      foreach ((string _, Object old, Texture2D _) in entry.Objects.Where(old => objects.All(obj => obj.Obj != old.Obj)))
        Object.DestroyImmediate(old);
      entry.Objects = objects;
      entry.Main = main ?? objects.FirstOrDefault().Obj;
      if (entry.Main && string.IsNullOrEmpty(entry.Main.name))
        entry.Main.name = Path.GetFileNameWithoutExtension(path);
      Editor.Reimported(entry.Main);
    }

    private static void Forget(string path)
    {
      if (Entries.Remove(path, out Entry entry))
      {
        foreach ((string _, Object obj, Texture2D _) in entry.Objects)
          Object.DestroyImmediate(obj);
      }
    }

    private static string ReadMeta(string path, string key)
    {
      if (!File.Exists(path + ".meta"))
        return null;
      string line = File.ReadLines(path + ".meta").Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(key + ":"));
      return line?[(key.Length + 1)..].Trim();
    }

    private static bool IsOfType(Type type, string typeName) => type != null && (type.Name == typeName || IsOfType(type.BaseType, typeName));

    private static string Normalize(string path) => path.Replace('\\', '/');

    private sealed class Entry
    {
      public string Guid;
      public AssetImporter Importer;
      public List<(string Id, Object Obj, Texture2D Icon)> Objects = new();
      public Object Main;
      public DateTime Written;
    }
  }

  public class AssetImporter : Object
  {
    public string assetPath { get; internal set; }

    public string assetBundleName { get; set; }

    public static AssetImporter GetAtPath(string path) => AssetDatabase.ImporterAt(path);

    /// <summary>
    /// Nothing is written to the .meta here, so a changed assetBundleName lasts only in memory,
    /// whereas Unity saves importer settings to the .meta.
    /// </summary>
    public void SaveAndReimport() => AssetDatabase.ImportAsset(assetPath);
  }

  public class AssetPostprocessor
  {
  }

  public class DefaultAsset : Object
  {
  }
}
