/*
 * Holds an immutable array of child blueprints and creates one child element per blueprint through
 * the factory. When any child changes, it rebuilds the array from the children's values. It
 * removes itself once the last child is gone.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor;

public class ChildrenRootWrapperBlueprintElement : ObjectBlueprintElement<ImmutableArray<Blueprint>>
{
  private VisualElement _root;

  public bool IsChildNameValid(string name)
  {
    // A name must be non-empty and unused, so "A" is rejected when a blueprint named "A" already
    // exists.
    return !string.IsNullOrEmpty(name) && !this.Value.Any(blueprint => blueprint.Name == name);
  }

  public override VisualElement CreateVisualElement()
  {
    this._root = base.CreateVisualElement();
    return this._root;
  }

  public override void OnChildChanged()
  {
    if (this.Children.Count > 0)
    {
      List<Blueprint> blueprintList = new List<Blueprint>();
      foreach (BlueprintElement child in this.Children)
        blueprintList.Add(((ValueBlueprintElement<Blueprint>) child).Value);
      // Set without notifying itself so OnValueChanged does not recreate the children that just
      // reported the change.
      this.SetValueWithoutNotifyingSelf(blueprintList.ToImmutableArray());
    }
    else
      this.Remove();
  }

  protected override void OnInitialize() => this.RecreateChildren();

  protected override void OnValueChanged() => this.RecreateChildren();

  protected override void OnRemoved()
  {
    this._root?.RemoveFromHierarchy();
  }

  private void RecreateChildren()
  {
    // Old children are dropped before the factory creates new ones under this parent, so a
    // recreation does not duplicate them.
    this.Children.Clear();
    foreach (Blueprint blueprint in this.Value)
      BlueprintElementFactory.Create(typeof (Blueprint), blueprint, blueprint.Name, this);
  }
}
