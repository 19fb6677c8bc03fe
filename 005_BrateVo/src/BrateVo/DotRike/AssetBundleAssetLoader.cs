using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Loads assets by path from the game's asset bundle. InitializeAsync reads the bundle's asset
    /// names; a path is the asset's name below the bundle's root folder, without extension
    /// ("Images/white" for ".../images/white.png"), in any case.
    /// </summary>
    public static class AssetBundleAssetLoader
    {
        static AssetBundleManager.AssetBundleManager _manager;
        static string _assetBundleName;
        static Dictionary<string, string> _assetNames = new Dictionary<string, string>();

        public static Task InitializeAsync(string assetBundleName)
        {
            _manager = new AssetBundleManager.AssetBundleManager();
            _assetBundleName = assetBundleName;
            return _manager.InitializeAsync()
                .OnSuccessWithTask(() => _manager.GetAllAssetNamesAsync(assetBundleName))
                .OnSuccess(names =>
                {
                    _assetNames = new Dictionary<string, string>();
                    foreach (var name in names) _assetNames[Key(name)] = name;
                });
        }

        /// <summary>
        /// The key of an asset name: lower case, without extension, from each folder below the
        /// root, so that "Images/white" finds "assets/bundles/images/white.png".
        /// </summary>
        static string Key(string name)
        {
            var dot = name.LastIndexOf('.');
            return (dot > name.LastIndexOf('/') ? name.Substring(0, dot) : name).ToLowerInvariant();
        }

        static string Find(string path)
        {
            var key = path.ToLowerInvariant();
            return _assetNames.FirstOrDefault(x => x.Key == key || x.Key.EndsWith("/" + key)).Value;
        }

        public static bool IsContains(string path) => Find(path) != null;

        /// <summary>
        /// A path the bundle does not list is asked of it as it is (a real bundle gives null, the
        /// engine stand-in's a blank placeholder); null before the bundle is loaded.
        /// </summary>
        public static UnityEngine.Object Load(string path, Type type)
        {
            return _manager?.LoadAsset(_assetBundleName, Find(path) ?? path, type);
        }

        public static T Load<T>(string path) where T : UnityEngine.Object => (T)Load(path, typeof(T));

        public static T[] LoadAll<T>(string path)
        {
            return _manager?.LoadAssetAll(_assetBundleName, Find(path) ?? path, typeof(T))?.OfType<T>().ToArray() ?? new T[0];
        }
    }
}
