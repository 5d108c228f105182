/*
 * SetValue stores the value, runs the element's own change hook only when notifySelf is set,
 * always raises ValueChanged, and tells the parent only when notifyParent is set.
 */
using System;

namespace Timberborn.BlueprintSystem.Editor
{
  public abstract partial class ValueBlueprintElement<T>
  {
    private void SetValue(T value, bool notifySelf, bool notifyParent)
    {
      Value = value;
      if (notifySelf)
      {
        OnValueChanged();
      }
      ValueChanged?.Invoke(this, EventArgs.Empty);
      if (notifyParent)
      {
        Parent?.OnChildChanged();
      }
    }
  }
}
