/*
 * Wraps a BlockObjectSpec in the inspector. CreateVisualElement adds a hide toggle, a layer range
 * and one "all blocks" field per block property beneath the base layout, and keeps the block list
 * view. DrawPreview draws each block when the "Blocks" preview toggle is on, then the base
 * preview. OnChildChanged resizes the block list when Size changes. The list view is set only in
 * CreateVisualElement, so the rebuild is skipped until that has run.
 */
using System;
using Timberborn.BlueprintSystem.Editor;
using UnityEditor;
using UnityEditor.UIElements;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlockSystem.Editor
{
  /// <summary>
  /// Keeps one block per cell of Size, draws the blocks in the preview, shows only the blocks of a
  /// layer range (min inclusive, max exclusive) and sets a block property on every block at once.
  /// </summary>
  [CustomBlueprintEditor(typeof(BlockObjectSpec))]
  internal class BlockObjectSpecBlueprintElement : ObjectBlueprintElement<BlockObjectSpec>
  {
    private readonly Toggle _hideUnoccupied = new("Hide Unoccupied") { name = "HideUnoccupied" };
    private readonly IntegerField _minLayer = new() { name = "MinLayer", label = "Min Layer" };
    private readonly IntegerField _maxLayer = new() { name = "MaxLayer", label = "Max Layer" };
    private ListView _blocksView;

    /// <summary>
    /// The blocks child is looked up by the spec's property name and cast.
    /// </summary>
    private ArrayBlueprintElement<BlockSpec> Blocks => (ArrayBlueprintElement<BlockSpec>) GetChild(nameof(BlockObjectSpec.Blocks));

    public override VisualElement CreateVisualElement()
    {
      VisualElement root = base.CreateVisualElement();
      // The first ListView in the base layout; OnChildChanged rebuilds it after a resize.
      _blocksView = root.Q<ListView>();
      // With min at 0, max starts at Size.z, so every layer shows: for Size.z = 3, layers 0, 1 and
      // 2.
      _maxLayer.SetValueWithoutNotify(Value.Size.z);
      // Hiding only needs a repaint, since DrawPreview reads the toggle's value when it draws.
      _hideUnoccupied.RegisterValueChangedCallback(_ => SceneView.RepaintAll());
      _minLayer.RegisterValueChangedCallback(_ => UpdateVisibility());
      _maxLayer.RegisterValueChangedCallback(_ => UpdateVisibility());
      root.Add(_hideUnoccupied);
      root.Add(_minLayer);
      root.Add(_maxLayer);
      AddSetter(root, new EnumField(MatterBelow.Any), "MatterBelow", (block, value) => block.SetMatterBelow(value));
      AddSetter(root, new EnumFlagsField(BlockOccupations.None), "Occupations", (block, value) => block.SetOccupations(value));
      AddSetter(root, new EnumField(BlockStackable.None), "Stackable", (block, value) => block.SetStackable(value));
      AddSetter(root, new Toggle(), "OccupyAllBelow", (block, value) => block.SetOccupyAllBelow(value));
      AddSetter(root, new Toggle(), "Underground", (block, value) => block.SetUnderground(value));
      return root;
    }

    public override void DrawPreview()
    {
      // The blocks are drawn only while the "Blocks" preview toggle is on; the base preview is
      // drawn either way, after them.
      if (BlueprintPreviewToggles.Get("Blocks"))
      {
        foreach (BlockSpecBlueprintElement block in Blocks.ReadonlyChildren)
        {
          block.DrawPreview(_hideUnoccupied.value, Value.BaseZ);
        }
      }
      base.DrawPreview();
    }

    public override void OnChildChanged()
    {
      // Size is taken before the base applies the child's change, so the comparison below sees a
      // Size edit.
      Vector3Int size = Value.Size;
      base.OnChildChanged();
      if (Value.Size != size)
      {
        // Growing copies the last block; the list view then shows the blocks anew and every layer.
        Blocks.Resize(Value.Size.x * Value.Size.y * Value.Size.z);
        foreach (BlockSpecBlueprintElement block in Blocks.ReadonlyChildren)
        {
          // Once the count matches the new Size, each block's coordinates are recalculated.
          block.RecalculateCoordinates();
        }
        _blocksView?.Rebuild();
        // Set without notifying, so resetting the range doesn't also run UpdateVisibility.
        _minLayer.SetValueWithoutNotify(0);
        _maxLayer.SetValueWithoutNotify(Value.Size.z);
      }
    }

    private void UpdateVisibility()
    {
      foreach (BlockSpecBlueprintElement block in Blocks.ReadonlyChildren)
      {
        block.UpdateVisibility(_minLayer.value, _maxLayer.value);
      }
      SceneView.RepaintAll();
    }

    /// <summary>
    /// Names the field "All" plus the property and labels it with the spaced name, e.g. "All
    /// Blocks' Occupy All Below"; each new value is applied to every block, and the field itself
    /// shows the last value chosen.
    /// </summary>
    private void AddSetter<T>(VisualElement root, BaseField<T> field, string property, Action<BlockSpecBlueprintElement, T> set)
    {
      field.name = "All" + property;
      field.label = "All Blocks' " + ObjectNames.NicifyVariableName(property);
      field.RegisterValueChangedCallback(evt =>
      {
        foreach (BlockSpecBlueprintElement block in Blocks.ReadonlyChildren)
        {
          set(block, evt.newValue);
        }
      });
      root.Add(field);
    }
  }
}
