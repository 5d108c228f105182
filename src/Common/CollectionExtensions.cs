/*
 * Small helpers for lists, dictionaries and sequences: a read-only view, a get-or-create lookup
 * and an emptiness test.
 */
using System.Collections.Generic;
using System.Linq;

namespace Timberborn.Common
{
  public static class CollectionExtensions
  {
    public static ReadOnlyList<T> AsReadOnlyList<T>(this List<T> list) => new(list);

    public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
    {
      // A missing key gets a new TValue, which is stored so that later calls return the same
      // instance.
      if (!dictionary.TryGetValue(key, out TValue value))
      {
        value = new TValue();
        dictionary.Add(key, value);
      }
      return value;
    }

    public static bool IsEmpty<T>(this IEnumerable<T> enumerable) => !enumerable.Any();
  }
}
