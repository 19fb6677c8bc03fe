/*
 * Builds a snapshot for the play-record dialog from the dungeon and gallery models and the gallery
 * reward settings. Every value is computed in the constructor: the play time, the gallery progress
 * fraction, and one content model per configured reward, flagged by whether its gift id is among
 * the opened gallery gifts.
 */
using System;
using System.Linq;

using WelneLio.Common;
using WelneLio.ComponentModel;

using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages
{
    public class PlayRecordDialogModel : DisposeOnDetachingBindableBase
    {
        private GalleryModel _galleryModel;

        public PlayRecordDialogModel(MasterRepository masters, DungeonModel dungeonModel, GalleryModel galleryModel)
        {
            _galleryModel = galleryModel;

            TotalDungeonPlayTimeSeconds = dungeonModel.TotalDungeonPlayTimeSeconds;
            // Current count over total count, both as reported by the gallery model.
            GalleryCount = new Fraction<int>(galleryModel.GetGalleryCurrentCount(), galleryModel.GetGalleryTotalCount());
            // Keeps the order of GalleryRewardSettingMaster.Rewards; IsAcquiredReward runs here,
            // which is why _galleryModel must be assigned first.
            ContentModels = masters.GalleryRewardSettingMaster.Rewards
                                   .Select(x => new PlayRecordGalleryRewardContentModel(
                                                  x, 
                                                  IsAcquiredReward(x.GiftMasterId)))
                                   .ToArray();
        }

        /// <summary>
        /// 迷宮探索の総時間を秒単位で表す数値を取得します。
        /// </summary>
        public int TotalDungeonPlayTimeSeconds { get; private set; }

        /// <summary>
        /// ギャラリー報酬アイテムを全て解放した数を表す値を取得します。
        /// </summary>
        public Fraction<int> GalleryCount { get; private set; }

        /// <summary>
        /// 各ギャラリー報酬の情報を表すViewModelの配列を取得します。
        /// </summary>
        public PlayRecordGalleryRewardContentModel[] ContentModels { get; private set; }

        private bool IsAcquiredReward(int giftMasterId)
        {
            // An empty OpenedGalleryGiftIds marks every reward as not acquired; an id listed twice
            // still counts once as acquired.
            return _galleryModel.OpenedGalleryGiftIds.Contains(giftMasterId);
        }
    }
}
