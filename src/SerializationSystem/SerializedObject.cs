/*
 * Wraps a Newtonsoft JObject. Set turns each value into a JSON token, and Get converts a token
 * back into the requested type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Timberborn.SerializationSystem
{
  /// <summary>
  /// A JSON object of primitives, strings, serialized objects and sequences; Get gives the default
  /// for a missing key.
  /// </summary>
  public class SerializedObject
  {
    public SerializedObject() : this(new JObject())
    {
    }

    public SerializedObject(Dictionary<string, object> properties) : this()
    {
      foreach ((string key, object value) in properties)
      {
        Set(key, value);
      }
    }

    internal SerializedObject(JObject json)
    {
      Json = json;
    }

    internal JObject Json { get; }

    public void Set(string key, object value) => Json[key] = ToToken(value);

    public T Get<T>(string key) => Json.TryGetValue(key, out JToken token) ? token.ToObject<T>() : default;

    private static JToken ToToken(object value)
    {
      // The cases are tried in order. A string is also IEnumerable, so the string case must come
      // first; otherwise a string would become an array of characters.
      return value switch
      {
        null => JValue.CreateNull(),
        SerializedObject serializedObject => serializedObject.Json,
        string text => new JValue(text),
        IEnumerable items => new JArray(items.Cast<object>().Select(ToToken)),
        _ => new JValue(value)
      };
    }
  }
}
