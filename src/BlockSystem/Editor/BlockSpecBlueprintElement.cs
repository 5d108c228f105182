/*
 * Edits a single block of a block object's grid and previews it in the scene view.
 * CreateVisualElement loads a UI template, keeps its first child as Root and binds the spec's
 * child values to the named controls. Pointer enter and leave events set a hover flag and repaint
 * scene views so the preview can highlight the block. The block's grid coordinates come from its
 * index among sibling elements. UpdateVisibility hides blocks outside a layer range, and
 * DrawPreview then skips them.
 */
using System;
using Timberborn.BlueprintSystem.Editor;
using Timberborn.Common;
using Timberborn.CoreUI;
using UnityEditor;
using UnityEditor.UIElements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlockSystem.Editor
{
  [CustomBlueprintEditor(typeof(BlockSpec))]
  internal class BlockSpecBlueprintElement : ObjectBlueprintElement<BlockSpec>
  {
    public VisualElement Root { get; private set; }

    private bool _isHovered;

    private Vector3Int _coordinates;

    public override VisualElement CreateVisualElement()
    {
      // Root stays null until this runs, which is why RecalculateCoordinates checks it before
      // updating the label.
      Root = Resources.Load<VisualTreeAsset>("UI/Views/Editor/BlockSystem/BlockSpec").CloneTree().ElementAt(0);
      Root.RegisterCallback<PointerEnterEvent>(_ =>
      {
        _isHovered = true;
        SceneView.RepaintAll();
      });
      Root.RegisterCallback<PointerLeaveEvent>(_ => { _isHovered = false; SceneView.RepaintAll(); });
      SetCoordinatesLabel();
      InitializeFields();
      return Root;
    }

    public void DrawPreview(bool hideUnoccupied, int baseZ)
    {
      // Blocks hidden by UpdateVisibility are not drawn.
      if (!Root.IsDisplayed())
      {
        return;
      }

      if (hideUnoccupied && !IsOccupied)
      {
        return;
      }

      // Subtracting baseZ shifts the preview so the base layer is drawn at height zero.
      BlockRenderer.RenderBlock(_coordinates - new Vector3Int(0, 0, baseZ), Value.Occupations, Value.Stackable, Value.OccupyAllBelow, _isHovered);
    }

    public void UpdateVisibility(int minLayer, int maxLayer)
    {
      // The range is half-open: with minLayer 0 and maxLayer 2, only z 0 and 1 stay visible.
      if (_coordinates.z < minLayer || _coordinates.z >= maxLayer)
      {
        Root.ToggleDisplayStyle(false);
      }
      else
      {
        Root.ToggleDisplayStyle(true);
      }
    }

    public void SetMatterBelow(Enum value)
    {
      // The record copy changes one field, and SetValue stores the result. The cast throws if the
      // Enum passed is of another enum type.
      SetValue(Value with
      {
        MatterBelow = (MatterBelow)value
      });
    }

    public void SetOccupations(Enum value)
    {
      SetValue(Value with
      {
        Occupations = (BlockOccupations)value
      });
    }

    public void SetStackable(Enum value)
    {
      SetValue(Value with
      {
        Stackable = (BlockStackable)value
      });
    }

    public void SetOccupyAllBelow(bool value)
    {
      SetValue(Value with
      {
        OccupyAllBelow = value
      });
    }

    public void SetUnderground(bool value)
    {
      SetValue(Value with
      {
        Underground = value
      });
    }

    /// <summary>
    /// Blocks are ordered with x varying fastest, then y, then z.
    /// </summary>
    public void RecalculateCoordinates()
    {
      int index = Parent.ReadonlyChildren.IndexOf(this);
      // This assumes the grandparent element holds the BlockObjectSpec whose Size shapes the grid.
      Vector3Int size = ((ValueBlueprintElement<BlockObjectSpec>)Parent.Parent).Value.Size;
      // For example, with size (2,3,4) and index 7: z = 7/6 = 1, y = 7/2 % 3 = 0, x = 7 % 2 = 1,
      // giving (1,0,1).
      int z = index / (size.x * size.y);
      int y = index / size.x % size.y;
      int x = index % size.x;
      _coordinates = new Vector3Int(x, y, z);
      if (Root != null)
      {
        SetCoordinatesLabel();
      }
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      // Coordinates are known from initialization, before any UI exists, so DrawPreview and
      // UpdateVisibility can use them.
      RecalculateCoordinates();
    }

    private bool IsOccupied => Value.Occupations != BlockOccupations.None;

    private void SetCoordinatesLabel()
    {
      Root.Q<Label>("Coordinates").text = $"{_coordinates.x}, {_coordinates.y}, {_coordinates.z}";
    }

    private void InitializeFields()
    {
      // Each child value is bound to the template control with the same name.
      GetChild("MatterBelow").BindVisualElement(Root.Q<EnumField>("MatterBelow"));
      GetChild("Occupations").BindVisualElement(Root.Q<EnumFlagsField>("Occupations"));
      GetChild("Stackable").BindVisualElement(Root.Q<EnumField>("Stackable"));
      GetChild("OccupyAllBelow").BindVisualElement(Root.Q<Toggle>("OccupyAllBelow"));
      GetChild("Underground").BindVisualElement(Root.Q<Toggle>("Underground"));
    }
  }
}
