/*
 * Gives the folder name of the running platform's asset bundles: Android and iOS by fixed names,
 * any other platform by its engine name.
 */
using UnityEngine;

namespace BrateVo.DotRike.AssetBundleManager
{
    public static class Utility
    {
        /// <summary>
        /// The folder name of the running platform's asset bundles.
        /// </summary>
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                default:
                    // Other platforms use the enum member's name, such as "WindowsPlayer".
                    return Application.platform.ToString();
            }
        }
    }
}
