/*
 * Turns a JSON token into a value of the requested type by trying the cases in a fixed order:
 * null, asset reference, immutable array, enum, primitive or string, and last any other object,
 * built by reflection. Nested tokens go back through the caller's callback, so a wrapping
 * deserializer can step in at any depth.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Timberborn.AssetSystem;

namespace Timberborn.SerializationSystem
{
  /// <summary>
  /// Reads primitives, enums by name, structs (vectors, colours) as objects of their public fields,
  /// immutable arrays, asset references by path and other objects by their serialized properties;
  /// a missing key keeps the new instance's value. Nested values go through deserializeNested.
  /// </summary>
  public class BasicDeserializer
  {
    /// <summary>
    /// A reflection handle to the generic ToImmutableArray helper. It is closed over the item type
    /// at runtime, because that type is known only as a Type object.
    /// </summary>
    private static readonly MethodInfo ToImmutableArrayMethod = typeof(BasicDeserializer).GetMethod(nameof(ToImmutableArray), BindingFlags.NonPublic | BindingFlags.Static);
    private readonly AssetRefDeserializer _assetRefDeserializer;

    public BasicDeserializer(AssetRefDeserializer assetRefDeserializer)
    {
      _assetRefDeserializer = assetRefDeserializer;
    }

    public object Deserialize(JToken token, Type type, Func<JToken, Type, object> deserializeNested)
    {
      if (token.Type == JTokenType.Null)
      {
        return null;
      }
      Type genericType = type.IsGenericType ? type.GetGenericTypeDefinition() : null;
      if (genericType == typeof(AssetRef<>))
      {
        return _assetRefDeserializer.Deserialize(type, token.ToObject<string>());
      }
      if (genericType == typeof(ImmutableArray<>))
      {
        Type itemType = type.GenericTypeArguments[0];
        List<object> items = ((JArray) token).Select(item => deserializeNested(item, itemType)).ToList();
        // The items come back as objects, so the helper casts each one to the item type. For
        // example, [1, 2] read as ImmutableArray<int> gives two boxed ints that are cast back to
        // int.
        return ToImmutableArrayMethod.MakeGenericMethod(itemType).Invoke(null, new object[] { items });
      }
      if (type.IsEnum)
      {
        return Enum.Parse(type, token.ToObject<string>());
      }
      if (type.IsPrimitive || type == typeof(string))
      {
        return token.ToObject(type);
      }
      // Anything else must be a JSON object. The instance may also come from a non-public
      // constructor, and any member whose key is missing keeps its constructor or initializer
      // value.
      JObject json = (JObject) token;
      object result = Activator.CreateInstance(type, true);
      // For a struct, result holds a boxed copy. FieldInfo.SetValue changes that boxed copy, and
      // it is the copy that gets returned, so the field values are kept.
      if (type.IsValueType)
      {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(field => json.ContainsKey(field.Name)))
        {
          field.SetValue(result, deserializeNested(json[field.Name], field.FieldType));
        }
      }
      else
      {
        foreach (PropertyInfo property in type.GetSerializedProperties().Where(property => json.ContainsKey(property.Name)))
        {
          property.SetValue(result, deserializeNested(json[property.Name], property.PropertyType));
        }
      }
      return result;
    }

    private static ImmutableArray<T> ToImmutableArray<T>(IEnumerable<object> items) => items.Cast<T>().ToImmutableArray();
  }
}
