/*
 * Wraps a List by reference without copying it and exposes only lookup and enumeration, so later
 * changes to the list show through the wrapper.
 */
using System.Collections.Generic;

namespace Timberborn.Common
{
  public readonly struct ReadOnlyList<T>
  {
    private readonly List<T> _list;

    public ReadOnlyList(List<T> list)
    {
      _list = list;
    }

    public int IndexOf(T item) => _list.IndexOf(item);

    public List<T>.Enumerator GetEnumerator() => _list.GetEnumerator();
  }
}
