using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Timberborn.SerializationSystem
{
  public class JsonMerger
  {
    /// <summary>
    /// Merges the objects in order: a later value overrides an earlier one, except that two
    /// objects merge key by key, and a null removes the key. The inputs are left unchanged.
    /// </summary>
    public JObject Merge(IEnumerable<JObject> jsons)
    {
      JObject result = new();
      foreach (JObject json in jsons)
      {
        MergeInto(result, json);
      }
      return result;
    }

    private static void MergeInto(JObject target, JObject source)
    {
      foreach (JProperty property in source.Properties())
      {
        if (property.Value.Type == JTokenType.Null)
        {
          target.Remove(property.Name);
        }
        else if (property.Value is JObject sourceObject && target[property.Name] is JObject targetObject)
        {
          MergeInto(targetObject, sourceObject);
        }
        else
        {
          target[property.Name] = property.Value.DeepClone();
        }
      }
    }
  }
}
