/*
 * Top-level editor for a Blueprint: each spec becomes a child element named after its type, and a
 * non-empty child list becomes one extra element named "Children". The layout puts spec editors
 * first, then the add buttons, then the children area. Child edits rebuild the Blueprint from the
 * elements and raise BlueprintChanged. A whole new value, such as one produced by the add buttons,
 * clears and recreates every child element and its visuals, then raises the same event.
 */
using System;
using System.Collections.Generic;
using Timberborn.AssetSystem;
using Timberborn.Common;
using Timberborn.SerializationSystem;
using UnityEngine.UIElements;
using UnityEditor.UIElements;
using Timberborn.AssetSystem.Editor;
using System.Collections.Immutable;
using System.Linq;

namespace Timberborn.BlueprintSystem.Editor
{
  class RootBlueprintElement : ValueBlueprintElement<Blueprint>
  {
    private static readonly string ButtonsClass = "blueprint-element-buttons";
    private static readonly string ButtonClass = "blueprint-element-buttons__button";

    public event EventHandler BlueprintChanged;

    private static readonly EditorBlueprintLoader EditorBlueprintLoader = BlueprintEditorServicesFactory.CreateEditorBlueprintLoader();

    private VisualElement _root;

    private VisualElement _specsContent;
    private VisualElement _childrenContent;

    private static readonly string ChildrenProperty = nameof(Blueprint.Children);

    public override object GetSerializableValue()
    {
      Dictionary<string, object> properties = new();
      
        // Children that serialize to null are left out rather than written as null.
        foreach (BlueprintElement child in Children)
        {
            object serializableValue = child.GetSerializableValue();
            if (serializableValue != null)
            {
                properties.Add(child.Name, serializableValue);
            }
        }
        
      return new SerializedObject(properties);
    }

    public override VisualElement CreateVisualElement()
    {
      _root = CreateParentVisualElement();
      _specsContent = new VisualElement();
      _root.Add(_specsContent);

      VisualElement buttons = new VisualElement();
      buttons.AddToClassList(ButtonsClass);
      _root.Add(buttons);

      _childrenContent = new VisualElement();
      _root.Add(_childrenContent);

      CreateChildrenVisualElements();
      CreateAddButtons(buttons);

      return _root;
    }

    public override void OnChildChanged()
    {
      // Every child except the Children element is taken to hold a ComponentSpec.
      var specs = Children.Where(child => child.Name != ChildrenProperty)
                          .Cast<IValueOwner>()
                          .Select(child => (ComponentSpec)child.ObjectValue);
      // The Children element exists only when the list was non-empty, so its absence means an
      // empty list.
      var children = ((ValueBlueprintElement<ImmutableArray<Blueprint>>)Children.FirstOrDefault(child => child.Name == ChildrenProperty))?.Value ?? ImmutableArray<Blueprint>.Empty;
      // Stored without notifying this element, since its child elements already match the new
      // value.
      SetValueWithoutNotifyingSelf(new Blueprint(Name, specs, children));
      BlueprintChanged?.Invoke(this, EventArgs.Empty);
    }
    
    protected override void OnInitialize()
    {
      CreateSpecElements();
      CreateChildrenWrapper();
    }

    protected override void OnValueChanged()
    {
      Children.Clear();
      CreateSpecElements();
      CreateChildrenWrapper();
      // Visuals exist only after CreateVisualElement, so before that only the element tree is
      // rebuilt.
      if (_root != null)
      {
        _specsContent.Clear();
        _childrenContent.Clear();
        CreateChildrenVisualElements();
      }
      BlueprintChanged?.Invoke(this, EventArgs.Empty);
    }

    protected virtual VisualElement CreateParentVisualElement()
    {
      return new VisualElement();
    }
    
    private void CreateChildrenVisualElements()
    {
      foreach (BlueprintElement child in Children)
      {
        VisualElement visualElement = child.CreateVisualElement();
        // The Children wrapper goes to the lower area below the buttons; all spec editors go above
        // them.
        if (child is ChildrenRootWrapperBlueprintElement)
        {
          _childrenContent.Add(visualElement);
        }
        else
        {
          _specsContent.Add(visualElement);
        }
      }
    }
    
    private void CreateSpecElements()
    {
      foreach (ComponentSpec spec in Value.Specs)
      {
        Type specType = spec.GetType();
        BlueprintElementFactory.Create(specType, spec, specType.Name, this);
      }
    }
    
    private void CreateChildrenWrapper()
    {
      if (!Value.Children.IsEmpty())
      {
        BlueprintElementFactory.Create(typeof(ImmutableArray<Blueprint>), Value.Children, ChildrenProperty, this);
      }
    }

    private void CreateAddButtons(VisualElement buttons)
    {
      Button addSpecButton = new Button(() => ComponentSpecDropdown.Show(AddComponentSpec))
      {
        text = "Add Spec"
      };
      buttons.Add(addSpecButton);

      ToolbarMenu addChildButton = new ToolbarMenu()
      {
        text = "Add Child"
      };
      addChildButton.menu.AppendAction("Empty", _ => AddChild());
      // The dropdown opens at the menu's on-screen position and passes the picked asset path to
      // AddNestedChild.
      addChildButton.menu.AppendAction("Nested", _ => BlueprintAssetDropdown.Show(AddNestedChild, addChildButton.worldBound.position));
      buttons.Add(addChildButton);
      //ToolbarMenu crashes when opening the menu when it has focus. This will set its style as if it was a Button
      addChildButton.RemoveFromClassList(ToolbarMenu.ussClassName);
      addChildButton.RemoveFromClassList("unity-toolbar-menu__container");
      addChildButton.AddToClassList("unity-button");
      addChildButton.AddToClassList(ButtonClass);
    }

    private void AddComponentSpec(Type type)
    {
      // A spec type already present is logged and ignored.
      if (Value.GetSpec(type) != null)
      {
        UnityEngine.Debug.LogError($"This blueprint already contains a spec of type '{type.Name}'.");
        return;
      }

      if (type == typeof(NestedBlueprintSpec))
      {
        UnityEngine.Debug.LogWarning("Cannot add NestedBlueprintSpec directly. Use the 'Add Nested Child' option instead.");
        return;
      }

      // The type needs a parameterless constructor; SetValue then replaces the whole Blueprint
      // rather than editing a child element.
      ComponentSpec componentSpec = (ComponentSpec)Activator.CreateInstance(type);
      SetValue(new Blueprint(Value.Name, Value.Specs.Add(componentSpec), Value.Children));
    }

    private void AddChild()
    {
      Blueprint blueprint = new(FindUniqueChildName("Child"), ImmutableArray<ComponentSpec>.Empty, ImmutableArray<Blueprint>.Empty);
      SetValue(new Blueprint(Value.Name, Value.Specs, Value.Children.Add(blueprint)));
    }
    
    private void AddNestedChild(string path)
    {
      // The picked path is reduced to a project-relative path and then to the form passed to the
      // blueprint loader and stored in BlueprintPath.
      string relativePath = AssetPathHelper.GetRelativePath(EditorAssetService.GetRelativePath(path));
      Blueprint childBlueprint = EditorBlueprintLoader.Load(relativePath);
      NestedBlueprintSpec nestedBlueprintSpec = new()
      {
        BlueprintPath = relativePath,
      };
      // The loaded blueprint is copied with a NestedBlueprintSpec pointing back at its file, under
      // its own name plus the Nested postfix, made unique.
      Blueprint blueprint = new(FindUniqueChildName(childBlueprint.Name, JsonKeywords.Nested), childBlueprint.Specs.Add(nestedBlueprintSpec), childBlueprint.Children);
      SetValue(new Blueprint(Value.Name, Value.Specs, Value.Children.Add(blueprint)));
    }

    /// <summary>
    /// Example: with children "Child" and "Child(1)", "Child" matches, so it becomes "Child(1)" and
    /// the scan restarts; that matches too, giving "Child(2)", which survives a full pass. Matching
    /// ignores case, and the number goes between the base name and the postfix.
    /// </summary>
    private string FindUniqueChildName(string baseName, string postfix = "")
    {
      string result = baseName + postfix;
      int number = 1;
      for (int i = 0; i < Value.Children.Length; i++)
      {
        if (Value.Children[i].Name.Equals(result, StringComparison.OrdinalIgnoreCase))
        {
          result = $"{baseName}({number++}){postfix}";
          // Restarts the scan from the first child because an earlier child may match the new
          // name.
          i = -1;
        }
      }
      return result;
    }
  }
}
