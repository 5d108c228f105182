/*
 * When ConstrainProportion is set, the width scale range is forced to match the height range, both
 * when the editor initializes and after each child edit, by writing back the copy from
 * ConstrainedValue.
 */
using Timberborn.BlueprintSystem.Editor;

#nullable disable
namespace Timberborn.NaturalResourcesModelSystem.Editor;

[CustomBlueprintEditor(typeof (NaturalResourceModelRandomizerSpec))]
internal class NaturalResourceModelRandomizerSpecBlueprintElement : ObjectBlueprintElement<NaturalResourceModelRandomizerSpec>
{
  public override void OnChildChanged()
  {
    base.OnChildChanged();
    if (!this.Value.ConstrainProportion)
      return;
    this.SetValue(this.ConstrainedValue());
  }

  protected override void OnInitialize()
  {
    base.OnInitialize();
    if (!this.Value.ConstrainProportion)
      return;
    // Initialization stores the adjusted copy without notifying the parent, unlike the edit path.
    this.SetValueWithoutNotifyingParent(this.ConstrainedValue());
  }

  private NaturalResourceModelRandomizerSpec ConstrainedValue()
  {
    // Only the width bounds change, copied from height: heights 0.8 to 1.2 give widths 0.8 to 1.2.
    return this.Value with
    {
      MinWidthScaleFactor = this.Value.MinHeightScaleFactor,
      MaxWidthScaleFactor = this.Value.MaxHeightScaleFactor
    };
  }
}
