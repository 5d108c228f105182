// Stand-in for the UI toolkit's ListView and its view controller: one row per item of the source,
// made and bound by the given callbacks once the list is in a panel, an optional foldout header and
// an add/remove footer; the controller adds, removes and moves items as the user does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UIElements
{
  public enum CollectionVirtualizationMethod
  {
    FixedHeight, DynamicHeight
  }

  public enum ListViewReorderMode
  {
    Simple, Animated
  }

  public enum AlternatingRowBackground
  {
    None, ContentOnly, All
  }

  public class ListView : VisualElement
  {
    private readonly VisualElement _body = new() { name = "unity-list-view__body" };
    private readonly VisualElement _rows = new() { name = "unity-content-container" };
    private readonly VisualElement _footer = new() { name = "unity-list-view__footer" };
    private Foldout _header;
    private string _headerTitle;

    public ListView()
    {
      viewController = new BaseListViewController(this);
      hierarchy.Add(_body);
      _body.Add(_rows);
      _body.Add(_footer);
      _footer.style.display = DisplayStyle.None;
      _footer.Add(new Button(() => viewController.AddItems(1)) { name = "unity-list-view__add-button", text = "+" });
      _footer.Add(new Button(() =>
      {
        if (selectedIndex >= 0 && selectedIndex < itemsSource.Count)
          viewController.RemoveItem(selectedIndex);
        else if (itemsSource.Count > 0)
          viewController.RemoveItem(itemsSource.Count - 1);
      }) { name = "unity-list-view__remove-button", text = "-" });
    }

    public event Action<IEnumerable<int>> itemsAdded;

    public event Action<int, int> itemIndexChanged;

    public BaseListViewController viewController { get; }

    public IList itemsSource { get; set; }

    public Func<VisualElement> makeItem { get; set; }

    public Action<VisualElement, int> bindItem { get; set; }

    public Action<VisualElement, int> unbindItem { get; set; }

    /// <summary>
    /// These settings are only stored and nothing here reads them, while Unity uses them for row
    /// height, drag reordering, stripes and the border.
    /// </summary>
    public CollectionVirtualizationMethod virtualizationMethod { get; set; }

    public bool reorderable { get; set; }

    public ListViewReorderMode reorderMode { get; set; }

    public AlternatingRowBackground showAlternatingRowBackgrounds { get; set; }

    public bool showBorder { get; set; }

    public int selectedIndex { get; set; } = -1;

    public bool showAddRemoveFooter
    {
      get => _footer.style.display == DisplayStyle.Flex;
      set => _footer.style.display = value ? DisplayStyle.Flex : DisplayStyle.None;
    }

    public string headerTitle
    {
      get => _headerTitle;
      set
      {
        _headerTitle = value;
        if (_header != null)
          _header.text = value;
      }
    }

    public bool showFoldoutHeader
    {
      get => _header != null;
      set
      {
        if (value == showFoldoutHeader)
          return;
        if (value)
        {
          _header = new Foldout { text = _headerTitle };
          hierarchy.Insert(0, _header);
          _header.Add(_body);
        }
        else
        {
          hierarchy.Add(_body);
          _header.RemoveFromHierarchy();
          _header = null;
        }
      }
    }

    public void Rebuild() => RefreshItems();

    /// <summary>
    /// Every item gets a new row, made and bound at once, and only while the list is in a panel;
    /// Unity makes rows only for the items in view and reuses them as the list scrolls.
    /// </summary>
    public void RefreshItems()
    {
      List<VisualElement> rows = _rows.Children().ToList();
      for (int i = 0; i < rows.Count; i++)
        unbindItem?.Invoke(rows[i], i);
      _rows.Clear();
      if (itemsSource == null || makeItem == null || panel == null)
        return;
      for (int i = 0; i < itemsSource.Count; i++)
      {
        VisualElement row = makeItem();
        _rows.Add(row);
        bindItem?.Invoke(row, i);
      }
    }

    internal override void OnAttached() => RefreshItems();

    internal void RaiseItemsAdded(IEnumerable<int> indices) => itemsAdded?.Invoke(indices);

    internal void RaiseItemIndexChanged(int index, int newIndex) => itemIndexChanged?.Invoke(index, newIndex);
  }

  public class BaseListViewController
  {
    private readonly ListView _view;

    internal BaseListViewController(ListView view) => _view = view;

    public event Action itemsSourceSizeChanged;

    public void AddItems(int itemCount)
    {
      IList source = _view.itemsSource;
      Type itemType = source.GetType().IsGenericType ? source.GetType().GetGenericArguments()[0] : typeof(object);
      int start = source.Count;
      for (int i = 0; i < itemCount; i++)
        source.Add(itemType.IsValueType ? Activator.CreateInstance(itemType) : null);
      _view.RaiseItemsAdded(Enumerable.Range(start, itemCount).ToList());
      Changed();
    }

    public void RemoveItem(int index)
    {
      _view.itemsSource.RemoveAt(index);
      _view.selectedIndex = -1;
      Changed();
    }

    public void Move(int index, int newIndex)
    {
      IList source = _view.itemsSource;
      object item = source[index];
      source.RemoveAt(index);
      source.Insert(newIndex, item);
      _view.RaiseItemIndexChanged(index, newIndex);
      _view.RefreshItems();
    }

    private void Changed()
    {
      itemsSourceSizeChanged?.Invoke();
      _view.RefreshItems();
    }
  }
}
