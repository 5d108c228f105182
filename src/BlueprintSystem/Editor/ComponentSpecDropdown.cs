/*
 * A searchable picker listing every concrete, non-generic ComponentSpec class in a tree built from
 * namespace segments. Picking an item passes its Type to the callback. The static State is shared
 * by every opening. The item-to-type map is filled while the tree is built and read when an item
 * is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEditor.IMGUI.Controls;
using UnityEngine;

namespace Timberborn.BlueprintSystem.Editor;

internal class ComponentSpecDropdown : AdvancedDropdown
{
  private static readonly AdvancedDropdownState State = new AdvancedDropdownState();
  private static readonly Texture2D ScriptIcon = (Texture2D) EditorGUIUtility.IconContent("cs Script Icon").image;
  private static readonly string GlobalNamespace = "(global)";
  private readonly Action<Type> _onPicked;
  private readonly Dictionary<AdvancedDropdownItem, Type> _itemToTypeMap = new Dictionary<AdvancedDropdownItem, Type>();

  private ComponentSpecDropdown(AdvancedDropdownState state, Action<Type> onPicked)
    : base(state)
  {
    this._onPicked = onPicked;
  }

  public static void Show(Action<Type> onPicked)
  {
    // Anchors at the mouse, which relies on Event.current; it exists only while an IMGUI event is
    // being handled.
    Rect buttonRect = new Rect(Event.current.mousePosition, Vector2.zero);
    new ComponentSpecDropdown(ComponentSpecDropdown.State, onPicked)
    {
      minimumSize = new Vector2(420f, 320f)
    }.Show(buttonRect);
  }

  protected override AdvancedDropdownItem BuildRoot()
  {
    AdvancedDropdownItem root = new AdvancedDropdownItem("Select ComponentSpec");
    // Types without a namespace are grouped under "(global)".
    foreach (IGrouping<string, Type> group in Enumerable.OrderBy(Enumerable.GroupBy(ComponentSpecDropdown.GetAllSpecs(), t => t.Namespace ?? ComponentSpecDropdown.GlobalNamespace), g => g.Key))
    {
      AdvancedDropdownItem dropdownItem = ComponentSpecDropdown.SplitNamespacePath(root, group.Key);
      foreach (Type type in group)
      {
        // For example, FooSpec in Timberborn.Buildings is shown as "FooSpec (Buildings)". Replace
        // strips every "Timberborn." in the namespace.
        string namespaceLabel = type.Namespace != null ? "(" + type.Namespace.Replace("Timberborn.", "") + ")" : ComponentSpecDropdown.GlobalNamespace;
        AdvancedDropdownItem child = new AdvancedDropdownItem(type.Name + " " + namespaceLabel)
        {
          icon = ComponentSpecDropdown.ScriptIcon
        };
        // Keyed by item instance, so two entries with the same label still map to their own types.
        this._itemToTypeMap[child] = type;
        dropdownItem.AddChild(child);
      }
    }
    return root;
  }

  protected override void ItemSelected(AdvancedDropdownItem item)
  {
    Type type = this._itemToTypeMap[item];
    this._onPicked?.Invoke(type);
  }

  private static IEnumerable<Type> GetAllSpecs() => Enumerable.Where(TypeCache.GetTypesDerivedFrom<ComponentSpec>(), t => t.IsClass && !t.IsAbstract && !t.IsGenericType);

  private static AdvancedDropdownItem SplitNamespacePath(
    AdvancedDropdownItem root,
    string namespaceName)
  {
    AdvancedDropdownItem advancedDropdownItem = root;
    // For "A.B.C" it walks or creates A, then B, then C. Existing nodes with the same name are
    // reused, so namespaces with a shared prefix share branches.
    foreach (string part in namespaceName.Split('.'))
    {
      AdvancedDropdownItem target = Enumerable.FirstOrDefault(advancedDropdownItem.children, c => c.name == part);
      if (target == null)
      {
        target = new AdvancedDropdownItem(part);
        advancedDropdownItem.AddChild(target);
      }
      advancedDropdownItem = target;
    }
    return advancedDropdownItem;
  }
}
