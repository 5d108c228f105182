/*
 * Custom blueprint editor for EnterableSpec that shows only the capacity controls relevant to the
 * spec's operating state. CreateVisualElement builds the base element, finds four controls by name
 * and applies visibility once. OnChildChanged reapplies it whenever an edited child value changes.
 */
using Timberborn.BlueprintSystem.Editor;
using Timberborn.CoreUI;
using UnityEngine.UIElements;

namespace Timberborn.EnterableSystem.Editor;

[CustomBlueprintEditor(typeof(EnterableSpec))]
internal class EnterableSpecBlueprintElement : ObjectBlueprintElement<EnterableSpec>
{
    /// <summary>
    /// Assigned only in CreateVisualElement; stays null until then.
    /// </summary>
    private VisualElement _root;

    private Toggle _limitedCapacityFinished;

    private Toggle _limitedCapacityUnfinished;

    private IntegerField _capacityFinished;

    private IntegerField _capacityUnfinished;

    public override VisualElement CreateVisualElement()
    {
        _root = base.CreateVisualElement();
        _limitedCapacityFinished = _root.Q<Toggle>("LimitedCapacityFinished");
        _limitedCapacityUnfinished = _root.Q<Toggle>("LimitedCapacityUnfinished");
        _capacityFinished = _root.Q<IntegerField>("CapacityFinished");
        _capacityUnfinished = _root.Q<IntegerField>("CapacityUnfinished");
        // Sets the initial visibility to match the operating state of the loaded spec.
        UpdateFields();
        return _root;
    }

    public override void OnChildChanged()
    {
        base.OnChildChanged();
        // Skips the refresh if a change arrives before CreateVisualElement, when the controls are
        // still unassigned.
        if (_root != null)
        {
            UpdateFields();
        }
    }

    private void UpdateFields()
    {
        OperatingState operatingState = base.Value.OperatingState;
        // Default applies to both phases, so all four controls stay visible.
        if (operatingState == OperatingState.Default)
        {
            _limitedCapacityFinished.ToggleDisplayStyle(visible: true);
            _limitedCapacityUnfinished.ToggleDisplayStyle(visible: true);
            _capacityFinished.ToggleDisplayStyle(visible: true);
            _capacityUnfinished.ToggleDisplayStyle(visible: true);
            return;
        }
        // Each pair shows only when its state matches. For example, Finished shows
        // LimitedCapacityFinished and CapacityFinished and hides both Unfinished controls. Any
        // other value hides all four.
        _limitedCapacityFinished.ToggleDisplayStyle(operatingState == OperatingState.Finished);
        _limitedCapacityUnfinished.ToggleDisplayStyle(operatingState == OperatingState.Unfinished);
        _capacityFinished.ToggleDisplayStyle(operatingState == OperatingState.Finished);
        _capacityUnfinished.ToggleDisplayStyle(operatingState == OperatingState.Unfinished);
    }
}
