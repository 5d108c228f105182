// Stand-in for the UI toolkit's events: the event base classes, the change, focus, click, pointer
// and panel events the parts listen to, and value-change registration.
using System;

namespace UnityEngine.UIElements
{
  public delegate void EventCallback<in TEventType>(TEventType evt);

  public enum TrickleDown
  {
    NoTrickleDown, TrickleDown
  }

  public abstract class EventBase
  {
    public VisualElement target { get; set; }

    public bool bubbles { get; protected set; } = true;

    public bool isPropagationStopped { get; private set; }

    internal bool ReachesDisabled { get; set; }

    public void StopPropagation() => isPropagationStopped = true;
  }

  public abstract class EventBase<T> : EventBase where T : EventBase<T>, new()
  {
    /// <summary>
    /// Each call makes a new event here; Unity takes events from a pool and gets them back when
    /// they are disposed.
    /// </summary>
    public static T GetPooled() => new();
  }

  public class ChangeEvent<T> : EventBase<ChangeEvent<T>>
  {
    public ChangeEvent() => ReachesDisabled = true;

    public T previousValue { get; protected set; }

    public T newValue { get; protected set; }

    public static ChangeEvent<T> GetPooled(T previousValue, T newValue)
    {
      ChangeEvent<T> e = GetPooled();
      e.previousValue = previousValue;
      e.newValue = newValue;
      return e;
    }
  }

  public class FocusOutEvent : EventBase<FocusOutEvent>
  {
  }

  public class ClickEvent : EventBase<ClickEvent>
  {
  }

  public class PointerEnterEvent : EventBase<PointerEnterEvent>
  {
    public PointerEnterEvent() => bubbles = false;
  }

  public class PointerLeaveEvent : EventBase<PointerLeaveEvent>
  {
    public PointerLeaveEvent() => bubbles = false;
  }

  public class DetachFromPanelEvent : EventBase<DetachFromPanelEvent>
  {
    public DetachFromPanelEvent()
    {
      bubbles = false;
      ReachesDisabled = true;
    }
  }

  public interface INotifyValueChanged<T>
  {
    T value { get; set; }

    void SetValueWithoutNotify(T newValue);
  }

  public static class INotifyValueChangedExtensions
  {
    public static bool RegisterValueChangedCallback<T>(this INotifyValueChanged<T> control, EventCallback<ChangeEvent<T>> callback)
    {
      if (control is not VisualElement element)
        return false;
      element.RegisterCallback(callback);
      return true;
    }
  }
}
