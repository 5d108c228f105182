/*
 * Finds every concrete asset provider and editor path processor type in the loaded assemblies and
 * creates one of each by reflection. The processors are cached once and rewrite paths in sequence,
 * while the providers feed a shared loader. Load first tries the processed path and falls back to
 * the caller's path.
 */
using System;
using System.Linq;

namespace Timberborn.AssetSystem.Editor
{
    public static class EditorAssetService
    {
        /// <summary>
        /// Static initializers run in textual order, so this loader is built before the processors
        /// are cached.
        /// </summary>
        private static readonly IAssetLoader AssetLoader = CreateAssetLoader();

        private static readonly IEditorAssetPathProcessor[] CachedPathProcessors = GetPathProcessors();

        public static string GetRelativePath(string path)
        {
            // Each processor receives the previous processor's output; the order follows the
            // assembly and type enumeration.
            foreach (var processor in CachedPathProcessors)
            {
                path = processor.ProcessForRelativePath(path);
            }
            return path;
        }

        public static IAssetLoader CreateAssetLoader()
        {
            return new AssetLoader(GetAssetProviders());
        }

        public static T Load<T>(string originalPath) where T : UnityEngine.Object
        {
            var path = GetLoadPath(originalPath);
            // A null result from the processed path triggers a second attempt with the unprocessed
            // path.
            var asset = AssetLoader.LoadSafe<T>(path);
            if (asset is null)
            {
                asset = AssetLoader.LoadSafe<T>(originalPath);
            }
            return asset;
        }

        private static System.Collections.Generic.IEnumerable<IAssetProvider> GetAssetProviders()
        {
            var assetProviderType = typeof(IAssetProvider);
            // The sequence is lazy, so provider instances are created only when it is enumerated.
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => assetProviderType.IsAssignableFrom(type) && CanCreate(type))
                .Select(type => Activator.CreateInstance(type) as IAssetProvider);
        }

        /// <summary>
        /// This only accepts concrete, non-generic types that have a public parameterless
        /// constructor.
        /// </summary>
        private static bool CanCreate(Type type)
        {
            return !type.IsInterface && !type.IsAbstract && !type.IsGenericType
                   && type.GetConstructor(Type.EmptyTypes) != null;
        }

        private static IEditorAssetPathProcessor[] GetPathProcessors()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes())
                .Where(type => typeof(IEditorAssetPathProcessor).IsAssignableFrom(type) && CanCreate(type))
                .Select(Activator.CreateInstance)
                .Cast<IEditorAssetPathProcessor>()
                .ToArray();
        }

        private static string GetLoadPath(string path)
        {
            foreach (var processor in CachedPathProcessors)
            {
                path = processor.ProcessForLoad(path);
            }
            return path;
        }
    }
}
