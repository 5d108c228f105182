// Stand-in for the editor's UnityEditor.IMGUI.Controls.AdvancedDropdown: Show builds the item tree
// and keeps the dropdown open until the host picks an item as the user would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEditor.IMGUI.Controls
{
  public class AdvancedDropdownState
  {
  }

  public class AdvancedDropdownItem
  {
    private readonly List<AdvancedDropdownItem> _children = new();

    public AdvancedDropdownItem(string name) => this.name = name;

    public string name { get; set; }

    public int id { get; set; }

    public Texture2D icon { get; set; }

    public IEnumerable<AdvancedDropdownItem> children => _children;

    public void AddChild(AdvancedDropdownItem child) => _children.Add(child);
  }

  public abstract class AdvancedDropdown
  {
    protected AdvancedDropdown(AdvancedDropdownState state)
    {
    }

    /// <summary>Host side: the dropdown that is open, if any.</summary>
    public static AdvancedDropdown Shown { get; private set; }

    /// <summary>Host side: the item tree built when the dropdown was shown.</summary>
    public AdvancedDropdownItem Root { get; private set; }

    protected Vector2 minimumSize { get; set; }

    public void Show(Rect rect)
    {
      Root = BuildRoot();
      Shown = this;
    }

    /// <summary>Host side: picks the item reached by these names from the root, as a click does; the dropdown closes.</summary>
    public void Pick(params string[] names)
    {
      AdvancedDropdownItem item = names.Aggregate(Root, (parent, itemName) => parent.children.First(child => child.name == itemName));
      Shown = null;
      ItemSelected(item);
    }

    protected abstract AdvancedDropdownItem BuildRoot();

    protected virtual void ItemSelected(AdvancedDropdownItem item)
    {
    }
  }
}
