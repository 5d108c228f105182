using System.Linq;
using Newtonsoft.Json.Linq;

namespace Timberborn.SerializationSystem
{
  public class JsonDiffer
  {
    /// <summary>
    /// The JSON that, merged onto the original by JsonMerger, gives the modified JSON: the values
    /// that differ, objects diffed key by key and removed keys as null. Empty when nothing differs.
    /// Numbers are compared by value, so 1 and 1.0 are the same.
    /// </summary>
    public string GenerateDiffJson(string original, string modified)
    {
      JObject diff = Diff(JObject.Parse(original), JObject.Parse(modified));
      return diff.Count == 0 ? string.Empty : diff.ToString();
    }

    private static JObject Diff(JObject original, JObject modified)
    {
      JObject diff = new();
      foreach (JProperty property in original.Properties())
      {
        if (!modified.ContainsKey(property.Name))
        {
          diff[property.Name] = JValue.CreateNull();
        }
      }
      foreach (JProperty property in modified.Properties())
      {
        JToken originalValue = original[property.Name];
        if (originalValue is JObject originalObject && property.Value is JObject modifiedObject)
        {
          JObject childDiff = Diff(originalObject, modifiedObject);
          if (childDiff.Count > 0)
          {
            diff[property.Name] = childDiff;
          }
        }
        else if (originalValue == null || !AreEqual(originalValue, property.Value))
        {
          diff[property.Name] = property.Value.DeepClone();
        }
      }
      return diff;
    }

    private static bool AreEqual(JToken a, JToken b)
    {
      return (a, b) switch
      {
        (JObject x, JObject y) => x.Count == y.Count && x.Properties().All(property => y.TryGetValue(property.Name, out JToken value) && AreEqual(property.Value, value)),
        (JArray x, JArray y) => x.Count == y.Count && x.Zip(y).All(pair => AreEqual(pair.First, pair.Second)),
        ({ Type: JTokenType.Integer or JTokenType.Float }, { Type: JTokenType.Integer or JTokenType.Float }) => a.ToObject<double>() == b.ToObject<double>(),
        _ => JToken.DeepEquals(a, b)
      };
    }
  }
}
