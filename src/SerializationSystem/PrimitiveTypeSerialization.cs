using System;
using System.Linq;
using System.Reflection;

namespace Timberborn.SerializationSystem
{
  public static class PrimitiveTypeSerialization
  {
    /// <summary>
    /// The value as a serialized object holds it: an enum by name, a struct such as a vector or a
    /// colour as an object of its public fields, anything else as it is.
    /// </summary>
    public static object Serialize(object value)
    {
      return value switch
      {
        Enum enumValue => enumValue.ToString(),
        ValueType when !value.GetType().IsPrimitive => new SerializedObject(value.GetType()
            .GetFields(BindingFlags.Public | BindingFlags.Instance)
            .ToDictionary(field => field.Name, field => Serialize(field.GetValue(value)))),
        _ => value
      };
    }
  }
}
