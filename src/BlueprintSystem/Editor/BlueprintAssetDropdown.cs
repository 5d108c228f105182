/*
 * Shows a searchable popup listing every BlueprintAsset in the project, nested by folder, and
 * passes the full asset path of the chosen entry to a callback. Show loads and sorts the asset
 * paths first. The dropdown then builds a folder tree from them and turns that tree into nested
 * items. One dropdown state object is reused each time the popup opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Timberborn.Common;
using UnityEditor;
using UnityEditor.IMGUI.Controls;
using UnityEngine;

namespace Timberborn.BlueprintSystem.Editor
{
    internal class BlueprintAssetDropdown : AdvancedDropdown
    {
        private static readonly AdvancedDropdownState State = new();
        
        private static readonly Texture2D FolderIcon = (Texture2D)EditorGUIUtility.IconContent("Folder Icon").image;
        
        private static readonly Vector2 MinimumSize = new(720f, 360f);

        private readonly Action<string> _onPicked;

        private List<string> _assets;

        private BlueprintAssetDropdown(AdvancedDropdownState state, Action<string> onPicked) : base(state)
        {
            _onPicked = onPicked;
        }
        
        public static void Show(Action<string> onPicked, Vector2 position)
        {
            var buttonRect = new Rect(position, Vector2.zero);
            var dropdown = new BlueprintAssetDropdown(State, onPicked){ minimumSize = MinimumSize };
            dropdown.LoadAssets();
            dropdown.Show(buttonRect);
        }

        protected override void ItemSelected(AdvancedDropdownItem item)
        {
            // Asset items are named with their full path, so the name is what the callback
            // receives.
            _onPicked?.Invoke(item.name);
        }

        protected override AdvancedDropdownItem BuildRoot()
        {
            AdvancedDropdownItem root = new("Select BlueprintAsset");
            FolderNode rootNode = new FolderNode();
            foreach (string assetPath in _assets)
            {
                // Every segment but the last is a folder; e.g. "Assets/Blueprints/Trees/Oak.asset"
                // is filed under Assets, then Blueprints, then Trees.
                string[] segments = assetPath.Split('/');
                FolderNode currentNode = rootNode;
                foreach (string folderName in segments.Take(segments.Length - 1))
                {
                    currentNode = currentNode.GetOrAdd(folderName);
                }
                currentNode.AddAsset(assetPath);
            }
            BuildItemsRecursive(root, rootNode); 
            return root;
        }

        private void LoadAssets()
        {
            // The type filter returns the GUIDs of assets of type BlueprintAsset, which are then
            // mapped to paths.
            string[] guids = AssetDatabase.FindAssets($"t:{nameof(BlueprintAsset)}");
            _assets = new(guids.Length);
            foreach (string guid in guids)
            {
                _assets.Add(AssetDatabase.GUIDToAssetPath(guid));
            }
            // Ordinal sorting fixes the order of assets within each folder, independent of
            // culture.
            _assets.Sort(string.CompareOrdinal);
        }

        private static void BuildItemsRecursive(AdvancedDropdownItem parent, FolderNode node)
        {
            // Each folder item gets its subfolders first and then its own assets, each named by
            // full path with the path's hash as id.
            foreach ((string folderName, FolderNode childNode) in node.Children)
            {
                var folderItem = new AdvancedDropdownItem(folderName)
                {
                    icon = FolderIcon
                };
                parent.AddChild(folderItem);
                
                BuildItemsRecursive(folderItem, childNode);
                
                foreach (string assetPath in childNode.Assets)
                {
                    var assetIcon = AssetDatabase.GetCachedIcon(assetPath) as Texture2D;
                    var assetItem = new AdvancedDropdownItem(assetPath)
                    {
                        id = assetPath.GetHashCode(), 
                        icon = assetIcon
                    };
                    folderItem.AddChild(assetItem);
                }
            }
        }

        /// <summary>
        /// A folder in the tree, holding subfolders by name and the paths of assets filed directly
        /// in it.
        /// </summary>
        private class FolderNode
        {
            private readonly Dictionary<string, FolderNode> _children = new();
            
            private readonly List<string> _assets = new();
            
            public ReadOnlyList<string> Assets => _assets.AsReadOnlyList();

            public IEnumerable<KeyValuePair<string, FolderNode>> Children => _children;
            
            public void AddAsset(string assetPath) => _assets.Add(assetPath);

            public FolderNode GetOrAdd(string folderName) => _children.GetOrAdd(folderName);
        }
    }
}
