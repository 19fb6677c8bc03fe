/*
 * Converts between the game's platform enum and Unity: it gives the store name that Unity IAP
 * uses, the platform of the running player, and the item id in a PlatformId list that matches that
 * platform.
 */
using GeneratedCommon.Api;
using UnityEngine;

namespace BrateVo.DotRike
{
    public static class ClientPlatformTypeExtensions
    {
        public static string ToUnityPlatformName(this ClientPlatformType clientPlatformType)
        {
            switch (clientPlatformType)
            {
                case ClientPlatformType.Android:
                    return "GooglePlay";
                case ClientPlatformType.IOS:
                    return "AppleAppStore";
                default:
                    // Desktop, None and any other value get no store name, so product IDs
                    // registered for them carry a null store.
                    return null;
            }
        }

        public static ClientPlatformType CurrentPlatformType
        {
            get
            {
                var platform = ClientPlatformType.None;
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        platform = ClientPlatformType.Android;
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        platform = ClientPlatformType.IOS;
                        break;
                    // A WebGL build counts as Desktop. Players not listed fall through to None.
                    case RuntimePlatform.WebGLPlayer:
                        platform = ClientPlatformType.Desktop;
                        break;
                    default:
                        break;
                }

                return platform;
            }
        }

        public static string CurrentPlatformId(this PlatformId[] platformIds)
        {
            if (platformIds == null)
                return null;

            // Array.Find returns the first entry whose Platform equals the running platform. On an
            // unlisted player only entries tagged None match.
            var platformId = System.Array.Find(platformIds, x => x.Platform == CurrentPlatformType);
            if (platformId == null)
                return null;

            return platformId.ItemId;
        }
    }
}
