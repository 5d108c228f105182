/*
 * Imports .timber files in the Unity editor through the base binary importer, without an icon.
 */
using Timberborn.AssetSystem.Editor;
using UnityEditor.AssetImporters;
using UnityEngine;

namespace Timberborn.MapRepositorySystem.Editor
{
    /// <summary>
    /// Changing the importer version 1 makes Unity reimport every matching asset.
    /// </summary>
    [
        ScriptedImporter(1, "timber")
    ]
    internal class MapImporter : BinaryFileImporter
    {
        protected override string Identifier => "MapObject";

        protected override Texture2D Icon => null;
    }
}
