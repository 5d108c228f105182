using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Timberborn.SerializationSystem
{
  public static class SerializedPropertiesExtensions
  {
    /// <summary>
    /// The properties that are read and written: the public instance ones that have a public
    /// setter or init accessor.
    /// </summary>
    public static IEnumerable<PropertyInfo> GetSerializedProperties(this Type type)
    {
      return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
          .Where(property => property.SetMethod is { IsPublic: true } && property.GetIndexParameters().Length == 0);
    }
  }
}
