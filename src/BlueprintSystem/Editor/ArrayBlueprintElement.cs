/*
 * Edits an immutable array value in the blueprint editor by keeping one child element per item and
 * rebuilding the array from the children when they change. The children list is also the
 * ListView's items source, so adds, removes and reorders in the list act on it directly. Size and
 * index events then rename the children Element0, Element1 and so on, and refresh the value.
 * Incoming value changes go the other way: they recreate the children and then rebuild the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using UnityEditor;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor
{
    public partial class ArrayBlueprintElement<T> : ValueBlueprintElement<ImmutableArray<T>>
    {
        private ListView _listView;

        /// <summary>
        /// Serializes as a plain object array of each child's own serializable value, in child
        /// order; no children gives an empty array.
        /// </summary>
        public override object GetSerializableValue()
        {
            object[] serializableChildren = new object[Children.Count];
            for (int i = 0; i < Children.Count; i++)
            {
                serializableChildren[i] = Children[i].GetSerializableValue();
            }
            return serializableChildren;
        }

        public override VisualElement CreateVisualElement()
        {
            // Rows are empty containers that get the child's own visual element on bind and are
            // emptied on unbind, so rows of different heights fit.
            _listView = new ListView
            {
                itemsSource = Children,
                showFoldoutHeader = true,
                headerTitle = ObjectNames.NicifyVariableName(Name),
                showAddRemoveFooter = true,
                virtualizationMethod = CollectionVirtualizationMethod.DynamicHeight,
                makeItem = () => new VisualElement(),
                bindItem = BindItem,
                unbindItem = (element, _) => element.Clear(),
                reorderable = true,
                reorderMode = ListViewReorderMode.Animated,
                showAlternatingRowBackgrounds = AlternatingRowBackground.All,
                showBorder = true
            };
            _listView.itemsAdded += OnItemsAdded;
            _listView.viewController.itemsSourceSizeChanged += UpdateNamesAndValue;
            _listView.itemIndexChanged += (_, _) => UpdateNamesAndValue();
            _listView.Q<Foldout>().Setup(GetPath());
            return _listView;
        }

        /// <summary>
        /// Grows by appending children that copy the last child's value, or shrinks from the end;
        /// e.g. 3 children resized to 5 gives two copies of child 2, and resized to 1 removes index
        /// 2 then index 1.
        /// </summary>
        public void Resize(int newSize)
        {
            if (newSize < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(newSize), "Size cannot be negative.");
            }
            if (Children.Count != newSize)
            {
                for (int i = Children.Count; i < newSize; i++)
                {
                    CreateNewChild();
                }
                for (int i = Children.Count - 1; i >= newSize; i--)
                {
                    Children.RemoveAt(i);
                }
                UpdateValue();
            }
        }

        public override void OnChildChanged()
        {
            UpdateValue();
        }

        protected override void OnInitialize()
        {
            RecreateChildren();
        }

        protected override void OnValueChanged()
        {
            RecreateChildren();
            _listView?.Rebuild();
        }

        private void BindItem(VisualElement element, int index)
        {
            element.Add(Children[index].CreateVisualElement());
        }

        /// <summary>
        /// The footer's add button puts raw entries into the children list. They are removed
        /// highest index first so lower indices stay valid, e.g. [3, 4] removes 4 then 3. The same
        /// number of proper children is then created at the end.
        /// </summary>
        private void OnItemsAdded(IEnumerable<int> newItemIndices)
        {
            int[] newIndices = newItemIndices.ToArray();
            foreach (int newIndex in newIndices.Reverse())
            {
                Children.RemoveAt(newIndex);
            }
            for (int i = 0; i < newIndices.Length; i++)
            {
                CreateNewChild();
            }
            UpdateValue();
        }

        private void UpdateNamesAndValue()
        {
            UpdateChildNames();
            UpdateValue();
        }

        private void UpdateChildNames()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].Rename(GetChildName(i));
            }
        }

        /// <summary>
        /// The cast throws if any child is not a ValueBlueprintElement&lt;T&gt;. Not notifying this
        /// element keeps OnValueChanged from recreating the children this value was just read from.
        /// </summary>
        private void UpdateValue()
        {
            SetValueWithoutNotifyingSelf(Children.Cast<ValueBlueprintElement<T>>().Select(child => child.Value).ToImmutableArray());
        }

        private void CreateNewChild()
        {
            // A new item starts as a copy of the last child's value, or as default(T) when there
            // are no children.
            T template = Children.Count > 0 ? GetChild(Children.Count - 1).Value : default;
            BlueprintElementFactory.Create(typeof(T), template, GetChildName(Children.Count), this);
        }

        private static string GetChildName(int index)
        {
            return $"Element{index}";
        }

        /// <summary>
        /// Existing children are reused by index, extra items get new children, and surplus
        /// children are trimmed from the end; e.g. 2 children and a 4-item value update 0 and 1 and
        /// create 2 and 3.
        /// </summary>
        private void SetChildrenValues()
        {
            for (int i = 0; i < Value.Length; i++)
            {
                if (Children.Count > i)
                {
                    GetChild(i).SetValueWithoutNotifyingParent(Value[i]);
                    continue;
                }
                BlueprintElementFactory.Create(typeof(T), Value[i], GetChildName(i), this);
            }
            while (Children.Count > Value.Length)
            {
                Children.RemoveAt(Children.Count - 1);
            }
        }

        private ValueBlueprintElement<T> GetChild(int index)
        {
            return (ValueBlueprintElement<T>)Children[index];
        }
    }
}
