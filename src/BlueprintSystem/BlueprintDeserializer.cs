/*
 * Builds blueprints from bundles of JSON texts, read together into one object whose top-level
 * properties become specs or children. Inline children recurse on their own JSON; nested ones load
 * the referenced bundle and read its files with the modification appended. Each spec value is
 * tried with the advanced deserializer first and falls back to the basic one, which is handed
 * DeserializeValue so nested values get the same choice. Spec types are found once, by simple
 * name, from the loaded assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Timberborn.SerializationSystem;
using UnityEngine;

namespace Timberborn.BlueprintSystem
{
  /// <summary>
  /// Reads blueprint files: each key names a spec type, except Children, the child blueprints by
  /// name. A key naming no spec type, or in safe mode a spec that can't be read (which is logged),
  /// reads as a NonExistingSpec with its raw JSON; the unsafe mode throws on the latter.
  /// </summary>
  public class BlueprintDeserializer
  {
    private readonly BasicDeserializer _basicDeserializer;
    private readonly IAdvancedDeserializer _advancedDeserializer;
    private readonly SerializedObjectReaderWriter _readerWriter;
    private readonly BlueprintFileBundleLoader _bundleLoader;
    /// <summary>
    /// The assembly scan runs on the first spec looked up and is kept, so assemblies loaded
    /// afterwards aren't searched.
    /// </summary>
    private readonly Lazy<Dictionary<string, Type>> _specTypes = new(FindSpecTypes);

    public BlueprintDeserializer(BasicDeserializer basicDeserializer, IAdvancedDeserializer advancedDeserializer,
                                 SerializedObjectReaderWriter readerWriter, BlueprintFileBundleLoader bundleLoader)
    {
      _basicDeserializer = basicDeserializer;
      _advancedDeserializer = advancedDeserializer;
      _readerWriter = readerWriter;
      _bundleLoader = bundleLoader;
    }

    public Blueprint DeserializeUnsafe(BlueprintFileBundle bundle) => Deserialize(bundle.Name, bundle.Jsons, false);

    public Blueprint DeserializeSafe(BlueprintFileBundle bundle) => Deserialize(bundle.Name, bundle.Jsons, true);

    private Blueprint Deserialize(string name, IEnumerable<string> jsons, bool safe)
    {
      List<ComponentSpec> specs = new();
      List<Blueprint> children = new();
      // The properties are handled in order, specs and children keeping the order of the JSON.
      foreach (JProperty property in _readerWriter.ReadJson(jsons).Json.Properties())
      {
        if (property.Name == nameof(Blueprint.Children))
        {
          // Children's value is an object whose property names are the child names and whose
          // values are their JSON.
          children.AddRange(((JObject) property.Value).Properties().Select(child => DeserializeChild(child.Name, (JObject) child.Value, safe)));
        }
        else
        {
          specs.Add(DeserializeSpec(name, property, safe));
        }
      }
      return new Blueprint(name, specs, children);
    }

    /// <summary>
    /// A nested child reads as the referenced blueprint merged with its changes, plus a
    /// NestedBlueprintSpec; when the referenced file is missing, as that spec alone.
    /// </summary>
    private Blueprint DeserializeChild(string name, JObject json, bool safe)
    {
      // A child whose name lacks the nested keyword is inline: its JSON is the whole child
      // blueprint.
      if (!name.Contains(JsonKeywords.Nested))
      {
        return Deserialize(name, new[] { json.ToString() }, safe);
      }
      NestedBlueprintSpec nestedSpec = new()
      {
        BlueprintPath = json[NestedBlueprintSpec.BlueprintPathKey]?.ToObject<string>(),
        Modification = json[NestedBlueprintSpec.ModificationKey]?.ToString()
      };
      BlueprintFileBundle bundle = _bundleLoader.GetBundle(nestedSpec.BlueprintPath);
      if (bundle == null)
      {
        return new Blueprint(name, new[] { nestedSpec }, Array.Empty<Blueprint>());
      }
      // The modification, or "{}" when absent, is read after the referenced files, together with
      // them.
      Blueprint blueprint = Deserialize(name, bundle.Jsons.Append(nestedSpec.Modification ?? "{}"), safe);
      // The nested spec is added after the specs read from the files; Add gives a new array.
      return new Blueprint(name, blueprint.Specs.Add(nestedSpec), blueprint.Children);
    }

    private ComponentSpec DeserializeSpec(string blueprintName, JProperty property, bool safe)
    {
      // Made before the lookup so it serves both an unknown key and a failed read.
      NonExistingSpec raw = new() { SpecName = property.Name, Content = property.Value.ToString() };
      if (!_specTypes.Value.TryGetValue(property.Name, out Type type))
      {
        return raw;
      }
      try
      {
        return (ComponentSpec) DeserializeValue(property.Value, type);
      }
      catch (Exception exception)
      {
        string message = $"Can't read {property.Name} of blueprint {blueprintName}: {exception.Message}";
        if (!safe)
        {
          // The original exception is kept as the inner one.
          throw new InvalidDataException(message, exception);
        }
        // In safe mode the failure is logged and the spec keeps its raw JSON, so the rest of the
        // blueprint still reads.
        Debug.LogError(message);
        return raw;
      }
    }

    private object DeserializeValue(JToken token, Type type)
    {
      return _advancedDeserializer.TryDeserialize(token, type, out object value) ? value : _basicDeserializer.Deserialize(token, type, DeserializeValue);
    }

    private static Dictionary<string, Type> FindSpecTypes()
    {
      // Abstract and generic types are left out; where types in different namespaces share a name,
      // the first one found is used.
      return AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic)
          .SelectMany(assembly => assembly.GetTypes())
          .Where(type => typeof(ComponentSpec).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericType)
          .GroupBy(type => type.Name).ToDictionary(group => group.Key, group => group.First());
    }
  }
}
