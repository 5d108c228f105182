/*
 * Reads the imported file's bytes into a BinaryData component on a new GameObject, then registers
 * that object under the subclass's identifier, with the subclass's icon when one is set, as the
 * asset's main object.
 */
using System.IO;
using UnityEditor.AssetImporters;
using UnityEngine;

namespace Timberborn.AssetSystem.Editor
{
    /// <summary>
    /// Imports a binary asset from the disk
    /// </summary>
    public abstract class BinaryFileImporter : ScriptedImporter
    {
        protected abstract string Identifier { get; }
        
        protected abstract Texture2D Icon { get; }
    
        public override void OnImportAsset(AssetImportContext context)
        {
            var binaryFile = new GameObject("Binary file");
            var binaryData = binaryFile.AddComponent<BinaryData>();
            var binary = File.ReadAllBytes(context.assetPath);
            binaryData.SetData(binary);

            // Unity's bool conversion is false for a null or destroyed texture, so the overload
            // without an icon is used then.
            if (Icon)
            {
                context.AddObjectToAsset(Identifier, binaryFile, Icon);
            }
            else
            {
                context.AddObjectToAsset(Identifier, binaryFile);
            }
            context.SetMainObject(binaryFile);
        }
    }
}
