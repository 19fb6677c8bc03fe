/*
 * Opens this app's Google Play store page through a market URL built from the application
 * identifier.
 */
using BrateVo.DotRike.Game;
using UnityEngine;

namespace BrateVo.DotRike
{
    public class ReviewManager
    {
        readonly string _appleId;

        public ReviewManager(GameModel game)
        {
            _appleId = game.Masters.HomeSettingMaster.AppleId;
        }

        /// <summary>
        /// このアプリについてレビューを書くページを開く
        /// </summary>
        public void Request()
        {
            // The market scheme is handled by the Play Store app on Android.
            var url =
                    "market://details?id=" + Application.identifier;
            Application.OpenURL(url);
        }
    }
}
