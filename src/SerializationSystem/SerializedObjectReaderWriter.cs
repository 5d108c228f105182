/*
 * Parses JSON text into SerializedObjects and writes them back as indented JSON. When several
 * texts are given, JsonMerger merges them in order.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Timberborn.SerializationSystem
{
  public class SerializedObjectReaderWriter
  {
    private readonly JsonMerger _jsonMerger;

    public SerializedObjectReaderWriter(JsonMerger jsonMerger)
    {
      _jsonMerger = jsonMerger;
    }

    public SerializedObject ReadJson(string json) => new(JObject.Parse(json));

    /// <summary>
    /// Each text must parse as a JSON object. A later text overrides an earlier one key by key.
    /// </summary>
    public SerializedObject ReadJson(IEnumerable<string> jsons) => new(_jsonMerger.Merge(jsons.Select(JObject.Parse)));

    public string WriteJson(SerializedObject serializedObject) => serializedObject.Json.ToString(Formatting.Indented);
  }
}
