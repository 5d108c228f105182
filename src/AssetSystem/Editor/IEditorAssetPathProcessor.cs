/*
 * Hooks that rewrite asset paths for display and for loading.
 */
namespace Timberborn.AssetSystem.Editor
{
    public interface IEditorAssetPathProcessor
    {
        public string ProcessForRelativePath(string path);
        public string ProcessForLoad(string path);
    }
}
