// Stand-in for the UI toolkit's VisualElement: a real element tree (names, classes, children, style,
// enabled state, panel) that delivers events to the callbacks registered on it; nothing is laid out
// or rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UIElements
{
  public class VisualElement
  {
    private readonly List<VisualElement> _children = new();
    private readonly List<string> _classes = new();
    private readonly List<(Type Type, Delegate Callback, TrickleDown Phase, Action<EventBase> Invoke)> _callbacks = new();
    private bool _enabledSelf = true;

    public string name { get; set; }

    public IStyle style { get; } = new Style();

    public VisualElement parent { get; private set; }

    public IPanel panel { get; private set; }

    public Hierarchy hierarchy => new(this);

    public virtual VisualElement contentContainer => this;

    public int childCount => contentContainer._children.Count;

    public bool enabledSelf => _enabledSelf;

    public bool enabledInHierarchy => _enabledSelf && (parent == null || parent.enabledInHierarchy);

    // Nothing is laid out, so every element's bound is empty.
    public Rect worldBound => Rect.zero;

    public void Add(VisualElement child) => contentContainer.Insert(contentContainer.childCount, child);

    public void Insert(int index, VisualElement element)
    {
      if (contentContainer == this)
        hierarchy.Insert(index, element);
      else
        contentContainer.Insert(index, element);
    }

    public void Clear()
    {
      foreach (VisualElement child in contentContainer._children.ToList())
        child.RemoveFromHierarchy();
    }

    public VisualElement ElementAt(int index) => contentContainer._children[index];

    public IEnumerable<VisualElement> Children() => contentContainer._children.ToList();

    public void RemoveFromHierarchy()
    {
      if (parent == null)
        return;
      parent._children.Remove(this);
      parent = null;
      SetPanel(null);
    }

    public void AddToClassList(string className)
    {
      if (!_classes.Contains(className))
        _classes.Add(className);
    }

    public void RemoveFromClassList(string className) => _classes.Remove(className);

    public bool ClassListContains(string cls) => _classes.Contains(cls);

    public IEnumerable<string> GetClasses() => _classes;

    /// <summary>
    /// Only the flag changes here; Unity also sets the element's disabled pseudo-state, which
    /// styles use.
    /// </summary>
    public void SetEnabled(bool value) => _enabledSelf = value;

    public void RegisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown) where TEventType : EventBase<TEventType>, new()
    {
      // Registering the same callback twice adds a second entry here, so it runs twice, whereas
      // Unity ignores the repeat.
      _callbacks.Add((typeof(TEventType), callback, useTrickleDown, e => callback((TEventType) e)));
    }

    public void UnregisterCallback<TEventType>(EventCallback<TEventType> callback, TrickleDown useTrickleDown = TrickleDown.NoTrickleDown) where TEventType : EventBase<TEventType>, new()
    {
      _callbacks.RemoveAll(entry => entry.Type == typeof(TEventType) && entry.Phase == useTrickleDown && Equals(entry.Callback, callback));
    }

    // As the panel does: trickle down from the root, the target, bubble up, then the default action;
    // a disabled element gets only change and detach events. An exception a callback throws is
    // logged and the dispatch goes on.
    public void SendEvent(EventBase e)
    {
      // Dispatch happens here even for an element with no panel; in Unity an element sends events
      // through its panel, so one outside a panel gets none.
      if (!enabledInHierarchy && !e.ReachesDisabled)
        return;
      e.target = this;
      List<VisualElement> ancestors = new();
      for (VisualElement ancestor = parent; ancestor != null; ancestor = ancestor.parent)
        ancestors.Add(ancestor);
      for (int i = ancestors.Count - 1; i >= 0 && !e.isPropagationStopped; i--)
        ancestors[i].Invoke(e, TrickleDown.TrickleDown);
      if (!e.isPropagationStopped)
      {
        Invoke(e, TrickleDown.TrickleDown);
        Invoke(e, TrickleDown.NoTrickleDown);
      }
      for (int i = 0; e.bubbles && i < ancestors.Count && !e.isPropagationStopped; i++)
        ancestors[i].Invoke(e, TrickleDown.NoTrickleDown);
      Debug.LogExceptionsOf(() => DefaultAction(e));
    }

    internal virtual void DefaultAction(EventBase e)
    {
    }

    internal virtual void OnAttached()
    {
    }

    internal void SetPanel(IPanel newPanel)
    {
      if (panel == newPanel)
        return;
      if (panel != null)
      {
        DetachFromPanelEvent detach = new() { target = this };
        Invoke(detach, TrickleDown.TrickleDown);
        Invoke(detach, TrickleDown.NoTrickleDown);
      }
      panel = newPanel;
      if (panel != null)
        OnAttached();
      foreach (VisualElement child in _children.ToList())
        child.SetPanel(newPanel);
    }

    private void Invoke(EventBase e, TrickleDown phase)
    {
      foreach (var entry in _callbacks.Where(entry => entry.Phase == phase && entry.Type == e.GetType()).ToList())
        Debug.LogExceptionsOf(() => entry.Invoke(e));
    }


    public readonly struct Hierarchy
    {
      private readonly VisualElement _owner;

      internal Hierarchy(VisualElement owner) => _owner = owner;

      public int childCount => _owner._children.Count;

      public void Add(VisualElement child) => Insert(childCount, child);

      public void Insert(int index, VisualElement child)
      {
        child.RemoveFromHierarchy();
        _owner._children.Insert(Math.Min(index, _owner._children.Count), child);
        child.parent = _owner;
        child.SetPanel(_owner.panel);
      }

      public IEnumerable<VisualElement> Children() => _owner._children.ToList();
    }
  }

  public class TemplateContainer : VisualElement
  {
  }

  public interface IPanel
  {
    VisualElement visualTree { get; }
  }

  internal sealed class Panel : IPanel
  {
    public Panel()
    {
      visualTree = new VisualElement { name = "rootVisualContainer" };
      visualTree.SetPanel(this);
    }

    public VisualElement visualTree { get; }
  }

  public static class UQueryExtensions
  {
    public static T Q<T>(this VisualElement e, string name = null, string className = null) where T : VisualElement => Find<T>(e, name, className == null ? Array.Empty<string>() : new[] { className });

    public static T Q<T>(this VisualElement e, string name = null, params string[] classes) where T : VisualElement => Find<T>(e, name, classes);

    public static VisualElement Q(this VisualElement e, string name = null, params string[] classes) => Find<VisualElement>(e, name, classes);

    private static T Find<T>(VisualElement e, string name, string[] classes) where T : VisualElement
    {
      if (e is T match && (name == null || e.name == name) && classes.All(e.ClassListContains))
        return match;
      return e.hierarchy.Children().Select(child => Find<T>(child, name, classes)).FirstOrDefault(found => found != null);
    }
  }

  public enum DisplayStyle
  {
    Flex, None
  }

  public enum WhiteSpace
  {
    Normal, NoWrap, Pre, PreWrap
  }

  public interface IStyle
  {
    StyleEnum<DisplayStyle> display { get; set; }
    StyleEnum<WhiteSpace> whiteSpace { get; set; }
    StyleColor color { get; set; }
    StyleLength marginTop { get; set; }
  }

  internal class Style : IStyle
  {
    public StyleEnum<DisplayStyle> display { get; set; }
    public StyleEnum<WhiteSpace> whiteSpace { get; set; }
    public StyleColor color { get; set; }
    public StyleLength marginTop { get; set; }
  }

  public struct StyleEnum<T> : IEquatable<StyleEnum<T>> where T : struct, IConvertible
  {
    public StyleEnum(T v) => value = v;

    public T value { get; set; }

    public static implicit operator StyleEnum<T>(T v) => new(v);
    public static bool operator ==(StyleEnum<T> lhs, StyleEnum<T> rhs) => lhs.Equals(rhs);
    public static bool operator !=(StyleEnum<T> lhs, StyleEnum<T> rhs) => !lhs.Equals(rhs);

    public bool Equals(StyleEnum<T> other) => value.Equals(other.value);
    public override bool Equals(object obj) => obj is StyleEnum<T> other && Equals(other);
    public override int GetHashCode() => value.GetHashCode();
    public override string ToString() => value.ToString();
  }

  public struct StyleColor
  {
    public StyleColor(Color v) => value = v;

    public Color value { get; set; }

    public static implicit operator StyleColor(Color v) => new(v);
  }

  public struct StyleLength
  {
    public StyleLength(float v) => value = v;

    public float value { get; set; }

    public static implicit operator StyleLength(float v) => new(v);
  }
}
