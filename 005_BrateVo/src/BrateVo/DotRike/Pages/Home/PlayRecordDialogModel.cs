/*
 * Snapshot of play records for the record dialog. The constructor reads total dungeon play seconds
 * from the dungeon model and builds two fractions from the gallery model: current over total
 * gallery entries, and tamed over tameable count. For example, 12 of 40 entries gives Fraction(12,
 * 40). The properties are set only in the constructor.
 */
using System.Linq;
using WelneLio.Common;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class PlayRecordDialogModel : DisposeOnDetachingBindableBase
    {
        private GalleryModel _galleryModel;

        public int TotalDungeonPlayTimeSeconds { get; private set; }
        public Fraction<int> GalleryCount { get; private set; }
        public Fraction<int> RanchCount { get; private set; }

        public PlayRecordDialogModel(MasterRepository masters, DungeonModel dungeonModel, GalleryModel galleryModel)
        {
            _galleryModel = galleryModel;

            TotalDungeonPlayTimeSeconds = dungeonModel.TotalDungeonPlayTimeSeconds;
            GalleryCount = new Fraction<int>(galleryModel.GetGalleryCurrentCount(), galleryModel.GetGalleryTotalCount());
            RanchCount = new Fraction<int>(galleryModel.GetTamedCount(), galleryModel.GetCanTameCount());
        }

        private bool IsAcquiredReward(int giftMasterId)
        {
            return _galleryModel.OpenedGalleryGiftIds.Contains(giftMasterId);
        }
    }
}
