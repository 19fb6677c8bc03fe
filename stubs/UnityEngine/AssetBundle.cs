// Stand-in for the Unity engine (UnityEngine.AssetBundle, AssetBundleManifest, WWW): every bundle "downloads" on the next frame and gives blank placeholder assets.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        /// <summary>
        /// Always empty here, unlike Unity, which lists the names of the bundle's assets.
        /// </summary>
        public string[] GetAllAssetNames() { return new string[0]; }

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest { name = name };
            return AssetStore.Load(name, type);
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest();
            request.CompleteNextFrame(() =>
            {
                request.m_Asset = LoadAsset(name, type);
                request.m_AllAssets = new[] { request.m_Asset };
            });
            return request;
        }

        public Object[] LoadAssetWithSubAssets(string name, Type type)
        {
            return AssetStore.SubAssets(name, type);
        }
    }

    public class AssetBundleManifest : Object
    {
        /// <summary>
        /// Always empty here, unlike Unity, which lists the bundles this one depends on.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }

    [Obsolete("Use UnityWebRequest instead.")]
    public class WWW : CustomYieldInstruction
    {
        private readonly string m_Url;
        private readonly int m_StartFrame;

        public WWW(string url)
        {
            m_Url = url;
            m_StartFrame = Time.frameCount;
        }

        /// <summary>Done from the frame after it was made.</summary>
        public bool isDone { get { return Time.frameCount > m_StartFrame; } }

        public string error { get { return null; } }

        public AssetBundle assetBundle
        {
            get { return isDone ? new AssetBundle { name = AssetStore.AssetName(m_Url) } : null; }
        }

        public override bool keepWaiting { get { return !isDone; } }
    }
}
