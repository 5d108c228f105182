/*
 * Builds the editor control for an asset reference: a Unity object field extended with a toggle
 * button and a path text field. Object picks are forwarded as ObjectChanged, and path edits as
 * PathChanged when the text field loses focus. Which of the two inputs is shown is one setting
 * stored in EditorPrefs and shared by all live instances through a static event. Initialize has to
 * run first, since it creates the elements the other methods use.
 */
using System;
using UnityEditor;
using UnityEditor.UIElements;
using UnityEngine;
using UnityEngine.UIElements;
using Timberborn.CoreUI;
using Timberborn.AssetSystem;

namespace Timberborn.BlueprintSystem.Editor
{
    public class AssetRefField<T>
        where T : UnityEngine.Object
    {
        public event EventHandler<ChangeEvent<UnityEngine.Object>> ObjectChanged;
        public event EventHandler<string> PathChanged;

        private static readonly string LabelClass = "blueprint-editor__label";

        private static readonly string PathFieldName = "PathField";

        private static readonly string PathFieldClass = "blueprint-element__path-field";

        private static readonly string FieldsStateClass = "blueprint-element__fields-state-button";

        private static readonly string FieldsStateKey = "BlueprintEditor.AssetRefBlueprintElement.FieldsState";

        private VisualElement _objectField;

        private TextField _pathField;

        private Button _switchStateButton;

        private Label _nameLabel;

        private static event EventHandler FieldsStateChanged;

        public ObjectField Root { get; private set; }

        public void Initialize()
        {
            Root = new ObjectField
            {
                objectType = typeof(T),
                allowSceneObjects = false,
                label = "AssetRef"
            };
            Root.RegisterValueChangedCallback(changeEvent => ObjectChanged?.Invoke(this, changeEvent));
            // The object field's own input box is found by its Unity style class, so it can be
            // hidden apart from the label and the added controls.
            _objectField = Root.Q(classes: "unity-object-field__input");
            _nameLabel = Root.Q<Label>();
            _nameLabel.AddToClassList(LabelClass);
            _switchStateButton = new(SwitchFieldsState);
            _switchStateButton.AddToClassList(FieldsStateClass);
            Root.Add(_switchStateButton);
            _pathField = new()
            {
                name = PathFieldName,
            };
            _pathField.AddToClassList(PathFieldClass);
            Root.Add(_pathField);
            _pathField = Root.Q<TextField>(PathFieldName);
            // Better to update blueprint at the end then with each key pressed.
#pragma warning disable CS0618 // Type or member is obsolete
            _pathField.RegisterCallback<FocusOutEvent>(_ => PathChanged?.Invoke(this, _pathField.value), TrickleDown.NoTrickleDown);
#pragma warning restore CS0618 // Type or member is obsolete
            FieldsStateChanged += OnFieldsStateChanged;
            // Without this, the static event would keep a detached field alive and keep updating
            // it.
            Root.RegisterCallback<DetachFromPanelEvent>(_ => FieldsStateChanged -= OnFieldsStateChanged);
            SetFieldsState();
        }

        public void SetName(string name)
        {
            _nameLabel.text = ObjectNames.NicifyVariableName(name);
        }

        /// <summary>
        /// Both inputs are set without raising their callbacks, so pushing a stored value in is not
        /// reported back as a user change.
        /// </summary>
        public void SetValueWithoutNotifyingParent(AssetRef<T> value)
        {
            SetObjectWithoutNotifyingParent(value.Asset);
            _pathField.SetValueWithoutNotify(value.Path);
        }

        public void SetObjectWithoutNotifyingParent(UnityEngine.Object value)
        {
            Root.SetValueWithoutNotify(value);
        }

        /// <summary>
        /// Cycles the stored state 0, 1, 2 and back to 0; e.g. PathOnly, 2, gives (2 + 1) % 3 = 0,
        /// BothVisible. This instance applies the new state itself. Because it is subscribed, it
        /// applies it again through the event along with the other instances.
        /// </summary>
        private void SwitchFieldsState()
        {
            FieldsState newState = (FieldsState)((EditorPrefs.GetInt(FieldsStateKey, (int)FieldsState.BothVisible) + 1) % 3);
            EditorPrefs.SetInt(FieldsStateKey, (int)newState);
            SetFieldsState();
            FieldsStateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnFieldsStateChanged(object sender, EventArgs e)
        {
            try
            {
                SetFieldsState();
            }
            catch (ArgumentOutOfRangeException error)    // If invalid FieldsState value was saved in EditorPrefs
            {
                Debug.LogError($"Failed to set fields state: {error.Message}");
                FieldsStateChanged = null;  // Reset, to prevent errors with each fields state change
            }
        }

        /// <summary>
        /// A missing key means both inputs are shown. A stored number outside 0 to 2 throws when
        /// the button text is chosen.
        /// </summary>
        private void SetFieldsState()
        {
            FieldsState state = (FieldsState)EditorPrefs.GetInt(FieldsStateKey, (int)FieldsState.BothVisible);
            _objectField.ToggleDisplayStyle(state is FieldsState.BothVisible or FieldsState.ObjectOnly);
            _pathField.ToggleDisplayStyle(state is FieldsState.BothVisible or FieldsState.PathOnly);
            _switchStateButton.text = state switch
            {
                FieldsState.BothVisible => ">",
                FieldsState.ObjectOnly => "<",
                FieldsState.PathOnly => ">",
                _ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
            };
        }

        /// <summary>
        /// Values are stored as integers, and their order is the cycle order used by
        /// SwitchFieldsState.
        /// </summary>
        private enum FieldsState
        {
            BothVisible = 0,
            ObjectOnly = 1,
            PathOnly = 2
        }
    }
}
