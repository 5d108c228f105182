using System.Collections.Immutable;

namespace Timberborn.BlueprintSystem.Editor
{
    public partial class ArrayBlueprintElement<T>
    {
        private void RecreateChildren()
        {
            // A missing array reads as an empty one.
            if (Value.IsDefault)
            {
                SetValueWithoutNotifying(ImmutableArray<T>.Empty);
            }
            SetChildrenValues();
        }
    }
}
