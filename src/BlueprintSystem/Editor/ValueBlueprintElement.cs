/*
 * Holds a typed Value for a blueprint element and funnels every change through one SetValue
 * overload with two flags. The first flag is cleared by the "WithoutNotifyingSelf" setter, the
 * second by "WithoutNotifyingParent", and both by SetValueWithoutNotifying. IValueOwner exposes
 * the same value untyped for code that only knows the element as a BlueprintElement.
 */
using System;

namespace Timberborn.BlueprintSystem.Editor
{
  public abstract partial class ValueBlueprintElement<T> : BlueprintElement, IValueOwner
  {
    public event EventHandler ValueChanged;

    public T Value { get; private set; }

    public object ObjectValue => Value;

    public void SetValue(T value)
    {
      // The value stays unchanged; initialization code must use the non-notifying setters.
      if (IsBeingInitialized)
      {
        UnityEngine.Debug.LogError("Calling SetValue during initialization is not allowed. Use SetValueWithoutNotifying instead.");
        return;
      }
      SetValue(value, true, true);
    }

    public void SetValueWithoutNotifying(object value)
    {
      SetValue(CastValueToGenericType(value), false, false);
    }

    public void SetValueWithoutNotifyingParent(object value)
    {
      SetValueWithoutNotifyingParent(CastValueToGenericType(value));
    }
    public void SetValueWithoutNotifyingParent(T value)
    {
      SetValue(value, true, false);
    }

    protected void SetValueWithoutNotifyingSelf(T value)
    {
      SetValue(value, false, true);
    }

    protected virtual void OnValueChanged()
    {
    }

    private static T CastValueToGenericType(object value)
    {
      // Null passes this check; for a value-type T, unboxing null then throws.
      if (value != null && value is not T)
      {
        throw new ArgumentException("Value must be of type " + typeof(T).Name + ", but was " + value.GetType().Name + ".");
      }
      return (T)value;
    }
  }

  public interface IValueOwner
  {
    object ObjectValue { get; }

    void SetValueWithoutNotifying(object value);

    void SetValueWithoutNotifyingParent(object value);
  }
}
