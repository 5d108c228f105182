/*
 * Lets the blueprint editor edit an AssetRef<T>, which serializes as its path alone. An asset
 * picked in the object field is turned into a project-relative path, while a path typed into the
 * text field is loaded at once through a shared loader. A null value is replaced by an empty
 * reference, both on initialize and on later value changes.
 */
using System;
using Timberborn.AssetSystem;
using Timberborn.AssetSystem.Editor;
using UnityEditor;
using UnityEngine;
using UnityEngine.UIElements;

namespace Timberborn.BlueprintSystem.Editor
{
    internal class AssetRefBlueprintElement<T> : ValueBlueprintElement<AssetRef<T>>
        where T : UnityEngine.Object
    {
        private AssetRefField<T> _assetRefField;

        public override object GetSerializableValue()
        {
            return Value.Path;
        }

        public override VisualElement CreateVisualElement()
        {
            _assetRefField = new AssetRefField<T>();
            _assetRefField.Initialize();
            _assetRefField.SetName(Name);
            // Keeps the label in step when the element is renamed, such as when an array renumbers
            // its items.
            NameChanged += (_, _) => _assetRefField.SetName(Name);
            _assetRefField.SetValueWithoutNotifyingParent(Value);
            _assetRefField.ObjectChanged += (_, changeEvent) => ValidateAndSetValue(changeEvent);
            _assetRefField.PathChanged += (_, path) => SetValueFromPath(path);
            return _assetRefField.Root;
        }

        protected override void OnInitialize()
        {
            if (Value == null)
            {
                SetEmptyValue();
            }
        }

        protected override void OnValueChanged()
        {
            if (Value == null)
            {
                SetEmptyValue();
                return;
            }
            _assetRefField?.SetValueWithoutNotifyingParent(Value);
        }

        private void SetEmptyValue()
        {
            SetValueWithoutNotifyingParent(new(string.Empty, new Lazy<T>(default(T))));
        }

        /// <summary>
        /// Clearing the field stores an empty reference. Otherwise, e.g.
        /// "Assets/Models/Tree.prefab" starts with the prefix when case is ignored, so the trimmed
        /// path differs and the asset is kept. The stored path comes from GetRelativePath, not from
        /// the trimmed string.
        /// </summary>
        private void ValidateAndSetValue(ChangeEvent<UnityEngine.Object> changeEvent)
        {
            if (changeEvent.newValue == null)
            {
                SetValue(new("", new Lazy<T>(() => default)));
                return;
            }
            string assetPath = AssetDatabase.GetAssetPath(changeEvent.newValue);
            string path = GetRelativePath(assetPath);
            string finalPath = assetPath.StartsWith(AssetPathPrefix, StringComparison.OrdinalIgnoreCase)
                ? assetPath[AssetPathPrefix.Length..]
                : assetPath;
            // Built-in assets and assets outside the assets folder, which have no usable relative
            // path, are rejected. The field reverts to the previous object so the display stays in
            // step with the stored value.
            if (finalPath == assetPath || assetPath.Contains(UnityBuiltinAsset))
            {
                Debug.LogWarning($"Failed to get relative path for {changeEvent.newValue}, " +
                                  "it can't be serialized correctly.");
                _assetRefField.SetObjectWithoutNotifyingParent(changeEvent.previousValue);
                return;
            }
            SetValue(new(path, new Lazy<T>(() => (T)changeEvent.newValue)));
        }

        private void SetValueFromPath(string path)
        {
            // LoadSafe runs now, when the path is committed, not when the asset is first read.
            SetValue(new(path, new Lazy<T>(AssetLoader.LoadSafe<T>(path))));
        }

        private static string GetRelativePath(string path)
        {
            return AssetPathHelper.GetRelativePath(EditorAssetService.GetRelativePath(path));
        }

        private static readonly string AssetPathPrefix = "assets/";

        private static readonly string UnityBuiltinAsset = "unity_builtin_extra";

        /// <summary>
        /// Because this field is static in a generic class, there is one loader for each asset type
        /// T.
        /// </summary>
        private static readonly IAssetLoader AssetLoader = EditorAssetService.CreateAssetLoader();
    }
}
