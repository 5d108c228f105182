/*
 * Picks a registered deserializer by the exact target type and uses it to turn the JSON token into
 * a value. If no deserializer is registered for that type, it returns false with a null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Timberborn.SerializationSystem
{
  public interface IDeserializer
  {
    Type Type { get; }

    object Deserialize(JToken token);
  }

  public interface IAdvancedDeserializer
  {
    bool TryDeserialize(JToken token, Type type, out object value);
  }

  public class AdvancedDeserializer : IAdvancedDeserializer
  {
    private readonly Dictionary<Type, IDeserializer> _deserializers;

    public AdvancedDeserializer(IEnumerable<IDeserializer> deserializers)
    {
      // ToDictionary throws when two deserializers report the same Type, so each type has at most
      // one.
      _deserializers = deserializers.ToDictionary(deserializer => deserializer.Type);
    }

    public bool TryDeserialize(JToken token, Type type, out object value)
    {
      // Types are matched exactly, so a deserializer registered for a base class is never used for
      // its subclasses.
      bool found = _deserializers.TryGetValue(type, out IDeserializer deserializer);
      value = found ? deserializer.Deserialize(token) : null;
      return found;
    }
  }
}
